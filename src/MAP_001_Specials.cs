/*
 * Tapping a collider on the MapSpecials layer starts a souvenir sequence. The base class activates
 * and plays a timeline and starts a delayed sound; when the director stops, it unlocks an
 * achievement, waits a second, shows a polaroid panel and hides the director again. The
 * _isPlayingSouvenirAnimation flag ties the two coroutines together: it blocks new taps from the
 * start of a sequence until completion clears it. MAP_001_Specials loops three clouds from Awake,
 * and its override adds cloud moves, snow and a river fade before it starts completion itself.
 */
using System.Collections;

using DG.Tweening;

using UnityEngine;
using UnityEngine.Playables;

public class BaseMapSpecials : MonoBehaviour
{
    [Header("Animation")]
    [SerializeField]
    protected PlayableDirector _director;

    [Header("Achievement")]
    [SerializeField]
    protected AchievementEnum _achievementSouvenir;

    [Header("Polaroid")]
    [SerializeField]
    protected Sprite _polaroidSouvenir;

    [SerializeField]
    private SouvenirPanelUIController _souvenirPanelUIController;

    [Header("Sound")]
    [SerializeField]
    private Sound _sound;

    [SerializeField]
    private float _delay;

    //--------------------------------- Parameters ---------------------------------//

    protected bool _isPlayingSouvenirAnimation = false;

    /// <summary>
    /// Unsubscribing keeps the director from calling back into this component once it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (_director != null)
        {
            _director.stopped -= DirectorToStart_stopped;
        }
    }

    //--------------------------------- Actions & Messages ---------------------------------//

    public void DirectorToStart_stopped(PlayableDirector obj)
    {
        // Unity cannot start a coroutine on an inactive GameObject, so completion only starts
        // while this object is active in the hierarchy.
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(DoCompleteSouvenirAnimation());
        }
    }

    //--------------------------------- Custom feedbacks ---------------------------------//

    protected virtual void Update()
    {
        // Taps are ignored while a sequence is running.
        if (!_isPlayingSouvenirAnimation)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Vector3 inputPosition;

                // The first touch's position is used when a touch is present; otherwise the mouse
                // position is used.
                if (Input.touchCount > 0)
                {
                    inputPosition = Input.GetTouch(0).position;
                }
                else
                {
                    inputPosition = Input.mousePosition;
                }

                // With a zero direction and zero distance, the ray works as a point test: it hits
                // only a MapSpecials-layer collider that contains the tap's world point.
                RaycastHit2D _hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(inputPosition), Vector2.zero, 0, LayerMask.GetMask("MapSpecials"));
                if (_hit && _hit.collider != null)
                {
                    StartCoroutine(DoPlaySouvenirAnimation());
                }
            }
        } 
    }

    /// <summary>
    /// The flag is set before anything plays, so a second tap or a second call returns at once
    /// until completion clears it.
    /// </summary>
    protected virtual IEnumerator DoPlaySouvenirAnimation()
    {
        if (_isPlayingSouvenirAnimation)
        {
            yield break;
        }

        _isPlayingSouvenirAnimation = true;

        //Launch animation Timeline
        if (_director != null)
        {
            _director.gameObject.SetActive(true);
            // Removing the handler before adding it leaves exactly one subscription, even when the
            // sequence plays more than once.
            _director.stopped -= DirectorToStart_stopped;
            _director.stopped += DirectorToStart_stopped;
            _director.Play();
        }

        // The third argument is the clip pitch times Time.timeScale; for example, a pitch of 1 at
        // a time scale of 0.5 passes 0.5.
        StartCoroutine(PersistenceManager.SoundManager.DoPlaySoundAfterDelay(_sound, _delay, _sound.Clip.pitch * Time.timeScale));
    }

    /// <summary>
    /// Runs only if a sequence is in progress. An achievement of NONE skips the unlock, and the
    /// panel appears one second after the unlock step.
    /// </summary>
    protected virtual IEnumerator DoCompleteSouvenirAnimation()
    {
        if (!_isPlayingSouvenirAnimation)
        {
            yield break;
        }

        //Unlock achievement by user immersion
        if (_achievementSouvenir != AchievementEnum.NONE)
        {
            PersistenceManager.AchievementManager.CompleteAchievement(_achievementSouvenir);
        }

        yield return new WaitForSeconds(1);

        if (_souvenirPanelUIController != null)
        {
            // The panel receives the polaroid sprite's texture and a fixed title string, so
            // _polaroidSouvenir must be assigned whenever the panel is.
            _souvenirPanelUIController.Setup(_polaroidSouvenir.texture, "[Town's Name]");
            _souvenirPanelUIController.Show();
        }

        // Clearing the flag lets Update react to taps again.
        _isPlayingSouvenirAnimation = false;

        if (_director != null)
        {
            // The director object stays hidden until the next play reactivates it.
            _director.gameObject.SetActive(false);
        }
    }
}

public class MAP_001_Specials : BaseMapSpecials
{
    [Header("Parameters")]
    [SerializeField]
    private Vector3 _bigCloudMoveDirection = new Vector3(10.0f, 0.0f, 0.0f);
    [SerializeField]
    private float _bigCloudMoveDuration = 5;

    [SerializeField]
    private Vector3 _smallCloud1MoveDirection = new Vector3(1.0f, 1.0f, 0.0f);
    [SerializeField]
    private float _smallCloud1MoveDuration = 5;

    [SerializeField]
    private Vector3 _smallCloud2MoveDirection = new Vector3(1.0f, 1.0f, 0.0f);
    [SerializeField]
    private float _smallCloud2MoveDuration = 5;

    [Header("Elements")]
    [SerializeField]
    private Transform _bigCloud;
    [SerializeField]
    private Transform _smallCloud1;
    [SerializeField]
    private GameObject _smallCloud1Snow;
    [SerializeField]
    private Transform _smallCloud2;
    [SerializeField]
    private GameObject _smallCloud2Snow;

    [SerializeField]
    private GameObject _riverTop;
    [SerializeField]
    private GameObject _riverBottom;

    [Header("Souvenir")]
    [SerializeField]
    private Transform _smallCloud1SouvenirPosition;
    [SerializeField]
    private Transform _smallCloud2SouvenirPosition;

    //--------------------------------- Action & Messages ---------------------------------//

    private void Awake()
    {
        // Both river objects start hidden, and only the souvenir sequence reveals them.
        _riverTop.SetActive(false);
        _riverBottom.SetActive(false);

        // Stepping back by half the vector centres the loop on the placed position. With the
        // default (10, 0, 0), the cloud swings between x − 5 and x + 5 forever, because −1 loops
        // means infinite.
        _bigCloud.position -= _bigCloudMoveDirection / 2;
        _bigCloud.DOBlendableMoveBy(_bigCloudMoveDirection, _bigCloudMoveDuration)
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);

        _smallCloud1.position -= _smallCloud1MoveDirection / 2;
        _smallCloud1.DOBlendableMoveBy(_smallCloud1MoveDirection, _smallCloud1MoveDuration)
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);

        _smallCloud2.position -= _smallCloud2MoveDirection / 2;
        _smallCloud2.DOBlendableMoveBy(_smallCloud2MoveDirection, _smallCloud2MoveDuration)
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);
    }

    protected override IEnumerator DoPlaySouvenirAnimation()
    {
        // This check has to happen here because the base coroutine sets the flag as soon as it
        // starts.
        if (_isPlayingSouvenirAnimation)
        {
            yield break;
        }

        // The base coroutine is started, not awaited. It sets the flag, plays the timeline and
        // starts the sound at once, while this coroutine goes on with the clouds.
        StartCoroutine(base.DoPlaySouvenirAnimation());

        //Move clouds
        _smallCloud1.DOMove(_smallCloud1SouvenirPosition.position, 3);
        _smallCloud2.DOMove(_smallCloud2SouvenirPosition.position, 3);

        // The snow appears 1.5 s in, halfway through the 3 s cloud move.
        yield return new WaitForSeconds(1.5f);

        // Both snow objects are needed; if either one is missing, neither is shown.
        if (_smallCloud1Snow != null && _smallCloud2Snow != null)
        {
            _smallCloud1Snow.gameObject.SetActive(true);
            _smallCloud2Snow.gameObject.SetActive(true);
        }

        // The river stage begins 5.5 s after the sequence starts.
        yield return new WaitForSeconds(4);

        //Transform clouds into River
        if (_riverTop != null)
        {
            // Renderer.material returns this renderer's own material instance, so the fades below
            // touch only these two rivers.
            Material _riverTopMaterial = _riverTop.GetComponent<MeshRenderer>().material;
            Material _riverBottomMaterial = _riverBottom.GetComponent<MeshRenderer>().material;

            // The pattern alpha is read before it is zeroed, so it can serve as the fade-in
            // target; only the top river's alpha is read, and it is used for both rivers.
            Color _riverKeepPatternColor = _riverTopMaterial.GetColor("_PatternColor");

            //Save pattern color and set it to 0
            _riverTopMaterial.DOFade(0, "_PatternColor", 0);
            _riverBottomMaterial.DOFade(0, "_PatternColor", 0);

            // The rivers are shown only after their pattern alpha is 0, so the pattern fades from
            // 0 up to the saved alpha over 2 s.
            _riverTop.SetActive(true);
            _riverBottom.SetActive(true);

            //Fading In for River
            _riverTopMaterial.DOFade(_riverKeepPatternColor.a, "_PatternColor", 2f);
            _riverBottomMaterial.DOFade(_riverKeepPatternColor.a, "_PatternColor", 2f);

            // Completion starts 4 s after the fade begins. When _riverTop is null, this coroutine
            // never calls it, and completion comes only from the director's stopped event.
            yield return new WaitForSeconds(4);

            StartCoroutine(DoCompleteSouvenirAnimation());
        }
    }
}
