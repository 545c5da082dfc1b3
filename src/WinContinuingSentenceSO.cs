/*
 * Inspector-created asset holding five localized translation keys for a win-continuing sentence,
 * named short, next, side, accept and refuse.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu( fileName = "WinContinuingSentenceSO", menuName = "Scriptable Objects/Win Continuing Sentence SO" )]
public class WinContinuingSentenceSO : ScriptableObject
{
    public LocalizedTranslationKey ShortKey;

    public LocalizedTranslationKey NextKey;

    public LocalizedTranslationKey SideKey;

    public LocalizedTranslationKey AcceptKey;

    public LocalizedTranslationKey RefuseKey;
}
