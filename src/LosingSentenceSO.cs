/*
 * Asset grouping three localized translation keys: long, side and try-again.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "LosingSentenceSO", menuName = "Scriptable Objects/LosingSentence SO")]
public class LosingSentenceSO : ScriptableObject
{
    public LocalizedTranslationKey LongKey;
    public LocalizedTranslationKey SideKey;
    public LocalizedTranslationKey TryAgainKey;
}
