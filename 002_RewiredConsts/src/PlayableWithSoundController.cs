using UnityEngine;
using UnityEngine.Playables;

public class PlayableWithSoundController : MonoBehaviour
{
    [SerializeField] private PlayableDirector _playableDirector;
    [SerializeField] private Sound _sound;
    [SerializeField] private float _delay;

    public PlayableDirector Playable => _playableDirector;
    public Sound Sound => _sound;
    public float Delay => _delay;
}
