/*
 * Hands out win, continuing, losing and light sentences from lists set in the inspector. Each of
 * the four getters keeps its own index. The first call picks a random start, and every later call
 * takes the next entry, wrapping to the first after the last, so a list is gone through in full
 * before any entry repeats. The four rotations are independent of each other.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "SentenceLibrarySO", menuName = "Scriptable Objects/Sentence Library SO")]
public class SentenceLibrarySO : ScriptableObject
{
    /// <summary>
    /// No getter here reads it, so it stays out of every rotation.
    /// </summary>
    [SerializeField]
    public WinningSentenceSO TutorialWinningSentence;

    [SerializeField]
    private List<WinningSentenceSO> _winningSentences;
    [SerializeField]
    private List<WinContinuingSentenceSO> _winContinuingSentences;
    [SerializeField]
    private List<LosingSentenceSO> _losingSentences;
    [SerializeField]
    private List<LocalizedTranslationKey> _lightSentenceKeys;

    /// <summary>
    /// -1 means the rotation has not started yet; after the first call the index always lies in
    /// 0..Count-1.
    /// </summary>
    private int _winningSentenceIndex = -1;
    private int _winContinuingSentenceIndex = -1;
    private int _losingSentenceIndex = -1;
    private int _lightSentenceIndex = -1;

    public WinningSentenceSO GetCurrentWinningSentence()
    {
        if(_winningSentenceIndex == -1)
        {
            // Random.Range with ints excludes its upper bound, so the start is 0..Count-1, and the
            // list needs at least one entry. Example with 3 sentences and a start of 2: successive
            // calls return entries 2, 0, 1, 2.
            _winningSentenceIndex = UnityEngine.Random.Range(0, _winningSentences.Count);
        }
        _winningSentenceIndex = Mathf.Clamp(_winningSentenceIndex, 0, _winningSentences.Count);
        WinningSentenceSO sentence = _winningSentences[_winningSentenceIndex];
        _winningSentenceIndex++;
        if(_winningSentenceIndex >= _winningSentences.Count)
        {
            _winningSentenceIndex = 0;
        }
        return sentence;
    }

    public WinContinuingSentenceSO GetCurrentWinContinuingSentence()
    {
        if (_winContinuingSentenceIndex == -1)
        {
            _winContinuingSentenceIndex = UnityEngine.Random.Range(0, _winContinuingSentences.Count);
        }
        _winContinuingSentenceIndex = Mathf.Clamp(_winContinuingSentenceIndex, 0, _winContinuingSentences.Count);
        WinContinuingSentenceSO sentence = _winContinuingSentences[_winContinuingSentenceIndex];
        _winContinuingSentenceIndex++;
        if (_winContinuingSentenceIndex >= _winContinuingSentences.Count)
        {
            _winContinuingSentenceIndex = 0;
        }
        return sentence;
    }

    public LosingSentenceSO GetCurrentLosingSentence()
    {
        if(_losingSentenceIndex == -1)
        {
            _losingSentenceIndex = UnityEngine.Random.Range(0, _losingSentences.Count);
        }
        _losingSentenceIndex = Mathf.Clamp(_losingSentenceIndex, 0, _losingSentences.Count);
        LosingSentenceSO sentence = _losingSentences[_losingSentenceIndex];
        _losingSentenceIndex++;
        if(_losingSentenceIndex >= _losingSentences.Count)
        {
            _losingSentenceIndex = 0;
        }
        return sentence;
    }

    public string GetCurrentLightSentenceKey()
    {
        if (_lightSentenceIndex == -1)
        {
            _lightSentenceIndex = UnityEngine.Random.Range(0, _lightSentenceKeys.Count);
        }
        _lightSentenceIndex = Mathf.Clamp(_lightSentenceIndex, 0, _lightSentenceKeys.Count);
        // Only the key is returned; translating it is left to the caller.
        string sentence = _lightSentenceKeys[_lightSentenceIndex].Key;
        _lightSentenceIndex++;
        if (_lightSentenceIndex >= _lightSentenceKeys.Count)
        {
            _lightSentenceIndex = 0;
        }
        return sentence;
    }
}
