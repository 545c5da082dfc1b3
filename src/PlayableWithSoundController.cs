/*
 * Starts a timeline and, alongside it, plays the configured sound after the configured delay. The
 * sound runs through the sound manager's coroutine on this object, so it stops if this object is
 * disabled or destroyed.
 */
using UnityEngine;
using UnityEngine.Playables;

public class PlayableWithSoundController : MonoBehaviour, IMapAnimatedSequenceController
{
    [SerializeField] private PlayableDirector _playableDirector;
    [SerializeField] private Sound _sound;
    [SerializeField] private float _delay;

    public PlayableDirector Playable => _playableDirector;
    public Sound Sound => _sound;
    public float Delay => _delay;

    public void StartAnimatedSequence()
    {
        _playableDirector.Play();
        StartCoroutine(PersistenceManager.SoundManager.DoPlaySoundAfterDelay(_sound, _delay));
    }
}
