/*
 * Inspector-created asset holding three localized translation keys, named long, box and foot, for
 * a winning sentence.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu( fileName = "WinningSentenceSO", menuName = "Scriptable Objects/WinningSentence SO" )]
public class WinningSentenceSO : ScriptableObject
{
    public LocalizedTranslationKey LongKey;

    public LocalizedTranslationKey BoxKey;

    public LocalizedTranslationKey FootKey;
}
