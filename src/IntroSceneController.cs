/*
 * Plays the intro: a PlayableDirector runs the timeline and calls the signal handlers, and the
 * scene ends with a transition to the tutorial map. That happens either when the end signal
 * arrives or when the player skips. Skipping is offered only once the intro has been seen before,
 * through the button or any press. Start also types out the presents text with a tween, then
 * erases it, and a separate signal spins a clock needle.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;

public class IntroSceneController : MonoBehaviour
{
    [SerializeField] private float _lozPresentsDurationPerChar = 0.1f;
    [SerializeField] private float _lozPresentsMaxDuration = 3f;
    [SerializeField] private float _lozPresentsDelay = 3f;
    [SerializeField] private float _lozPresentsDurationBeforeHide = 1.5f;
    [SerializeField] private Button _skipButton;
    [SerializeField] private TextMeshProUGUI _valrotraLabPresentsText;
    [SerializeField] private Transform _bottomRightClockNeedleTransform;
    [SerializeField] private AudioSource _musicSource;
    [SerializeField] private AudioSource _soundsSource;

    private PlayableDirector _director;

    private bool _hasSkipped;

    private void Awake()
    {
        _director = GetComponent<PlayableDirector>();
    }

    private void Start()
    {
        ApplicationHelper.SetActiveScene(gameObject.scene);

        PersistenceManager.SoundManager.StopAll();
        _musicSource.enabled = PersistenceManager.SoundManager.IsMusicOn;
        _soundsSource.enabled = PersistenceManager.SoundManager.IsSoundOn;
        
        // The skip button exists only for players who have already finished the intro once.
        _skipButton.gameObject.SetActive(UserDataManager.GameData_HasSeenIntro);

        InputControlsHelper.SetMapsEnabled(true);
        if (UserDataManager.GameData_HasSeenIntro)
        {
            EventSystem.current.SetSelectedGameObject(_skipButton.gameObject);
        }

        // Localizes immediately so the length read next counts the translated text.
        _valrotraLabPresentsText.GetComponent<Localize>().OnLocalize(true);
        var visibleCharsLozText = _valrotraLabPresentsText.text.Length;
        _valrotraLabPresentsText.maxVisibleCharacters = 0;
        _valrotraLabPresentsText.gameObject.SetActive(true);

        // Reveal time is capped, so 20 characters take 2 s and 40 characters take 3 s instead of 4
        // s. The reveal waits 3 s first, the erase uses the same duration after a 1.5 s pause, and
        // the text object is then deactivated.
        var lozDuration = Mathf.Min(visibleCharsLozText * _lozPresentsDurationPerChar, _lozPresentsMaxDuration);
        _valrotraLabPresentsText.DOMaxVisibleCharacters(visibleCharsLozText, lozDuration)
            .SetDelay(_lozPresentsDelay)
            .OnComplete(() =>
                _valrotraLabPresentsText.DOMaxVisibleCharacters(0, lozDuration).SetDelay(_lozPresentsDurationBeforeHide)
                    .OnComplete(() => { _valrotraLabPresentsText.gameObject.SetActive(false); }));
    }

    private void Update()
    {
        // _hasSkipped stops a second press from starting another transition.
        if (!_hasSkipped && UserDataManager.GameData_HasSeenIntro && InputControlsHelper.GetButtonDown(RewiredConsts.Action.AnyPress))
        {
            Skip();
        }
    }

    public void OnIntroSceneEndedSignalReceived()
    {
        _director.Pause();
        
        // Recording that the intro was seen is what enables skipping on later runs.
        UserDataManager.UpdateGameData_HasSeenIntro();

        PersistenceManager.SceneTransitionUIController.TransitionToScene("MAP_TUTO");
    }

    public void OnStartSecondClockSignalReceived()
    {
        // -30 × 5 × 12 = -1800 degrees, which is five full clockwise turns in 5 s at constant
        // speed. FastBeyond360 lets the rotation go past 360 instead of taking the shortest path.
        _bottomRightClockNeedleTransform.DORotate(new Vector3(0, 0, -30 * 5 * 12), 5f, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear);
    }

    public void Skip()
    {
        if (!_hasSkipped)
        {
            _hasSkipped = true;
            
            PersistenceManager.SoundManager.PlayButtonSound();
    
            PersistenceManager.SceneTransitionUIController.TransitionToScene("MAP_TUTO");
        }
    }
}
