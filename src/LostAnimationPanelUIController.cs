/*
 * Plays the lost screen and waits for the player's answer. DoAnimateShow clears the old cutscene,
 * instantiates the Lost one, crossfades the music and fills the texts and star. It then waits a
 * frame and sets the gauge, schedules the money count and any new-best effects, and yields until
 * PlayerChoice leaves Unknown. OnPlayerChoiceButtonClick sets that value once the delayed input
 * gate opens. The public hooks below start the cloud loops, the random lightning, the cutscene
 * timeline and skip-button focus. OnDisable undoes the lightning and the cloud tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.EventSystems;

#pragma warning disable IDE0090 // Use 'new(...)'
public class LostAnimationPanelUIController : MonoBehaviour
{
	public enum LostPanelPlayerChoiceEnum
	{
		Unknown,
		Retry
	}

	[SerializeField]
	private TextMeshProUGUI _longTextField;

	[SerializeField]
	private TextMeshProUGUI _sideTextField;

	[SerializeField]
	private Button _skipButton;

	[SerializeField]
	private TextMeshProUGUI _currentTotalMoneyTextField;

	[SerializeField]
	private TextMeshProUGUI _bestTotalMoneyTextField;

	[SerializeField]
	private Image _starImage;

	[SerializeField]
	private TextMeshProUGUI _totalMoneyGoalTextField;

	[SerializeField]
	private CanvasGroup _completionCanvasGroup;

	[SerializeField]
	private CustomMaterialImage _gaugeImage;

	[SerializeField]
	private TextMeshProUGUI _percentTextField;

	[SerializeField]
	private Transform _cutsceneParent;

	[SerializeField]
	private RectTransform _cloudTopLeftRT;
	[SerializeField]
	private RectTransform _cloudBottomRightRT;

	[Header("Lightings")]
	[SerializeField]
	private GameObject[] _lightings;
	private bool _enableThunderstruck;

	private GameObject _cutsceneGameObject;
	public LostPanelPlayerChoiceEnum PlayerChoice { get; private set; }

	private bool _listenToUserInput;


	private void Update()
	{
		// thunder sound & lightings
		if(_enableThunderstruck && Time.time % ScriptableObjectsManager.Settings.LostLightingCheckEveryXSeconds < Time.deltaTime && Random.value < ScriptableObjectsManager.Settings.LostLightingRiskPct)
		{
			// The modulo test is true only on the frame where Time.time just passed a multiple of
			// the check interval; e.g. with a 2 s interval and 0.016 s frames, only when Time.time
			// mod 2 is below 0.016. The random roll then decides whether thunder fires.
			StartCoroutine(DoThunderstruck());
		}
	}

	private void OnDisable()
	{
		// Deactivating the object, as HidePanel does, stops running coroutines, so a lighting
		// switched on by DoThunderstruck would otherwise stay active.
		for(int i = 0; i < _lightings.Length; i++)
		{
			_lightings[i].SetActive(false);
		}

		// Kills the endless yoyo loops from TweenClouds; without it a later TweenClouds call would
		// add a second blendable move on top.
		_cloudTopLeftRT.DOKill();
		_cloudBottomRightRT.DOKill();

		_enableThunderstruck = false;
	}

	private IEnumerator DoThunderstruck()
	{
		PersistenceManager.SoundManager.PlayThunderSound();

		// Integer Range excludes the maximum, so any lighting can be picked; an empty array would
		// make the index throw.
		int randomIndex = Random.Range(0, _lightings.Length);
		var lightingGO = _lightings[randomIndex];
		float duration = Random.Range(ScriptableObjectsManager.Settings.LostLightingDurationMin, ScriptableObjectsManager.Settings.LostLightingDurationMax);

		lightingGO.SetActive(true);

		// Scaled-time wait, unlike the tweens here that use SetUpdate(true), so the flash lasts
		// longer or freezes when timeScale changes.
		yield return new WaitForSeconds(duration);

		lightingGO.SetActive(false);
	}

	public IEnumerator DoAnimateShow(
		CutsceneManager cutsceneManager,
		LosingSentenceSO losingSentence,
		long bestTotalMoney,
		long currentTotalMoney,
		long totalMoneyGoal
	)
	{
		// Destroy is deferred to the end of the frame, so removing children while iterating over
		// the parent is fine.
		foreach(Transform child in _cutsceneParent)
		{
			Destroy(child.gameObject);
		}

		var cutscenePrefab = cutsceneManager.GetCutscenePrefab(CutsceneTypeEnum.Lost);
		_cutsceneGameObject = Instantiate(cutscenePrefab);
		// SetParent keeps the world position by default, hence the local position and scale are
		// reset right after.
		_cutsceneGameObject.transform.SetParent(_cutsceneParent);
		_cutsceneGameObject.transform.localPosition = Vector3.zero;
		_cutsceneGameObject.transform.localScale = Vector3.one;

		// Play "boum" day melody
		PersistenceManager.SoundManager.SetDay(1.5f);
		PersistenceManager.SoundManager.CrossfadeMusicTo(ScriptableObjectsManager.Audio.LostMusic.clip, ScriptableObjectsManager.Audio.LostMusic.volume);

		DebugHelper.Log("Cutscene: " + cutscenePrefab.name, false);

		// Long Text
		_completionCanvasGroup.alpha = 0;
		_longTextField.text = LocalizationManager.GetTranslation(losingSentence.LongKey.Key);
		_longTextField.gameObject.SetActive(true);
		// Side text
		if(LocalizationManager.TryGetTranslation(losingSentence.SideKey.Key, out string sideText))
		{
			_sideTextField.text = sideText;
			_sideTextField.gameObject.SetActive(true);
		}
		else
		{
			_sideTextField.gameObject.SetActive(false);
		}

		_totalMoneyGoalTextField.text = DataHelper.FormatMoney(totalMoneyGoal);

		_currentTotalMoneyTextField.text = "0";
		_bestTotalMoneyTextField.text = DataHelper.FormatMoney(bestTotalMoney);
		// A best of zero means no earlier score, so the best value and the star are hidden.
		_bestTotalMoneyTextField.gameObject.SetActive(bestTotalMoney > 0);

		_starImage.transform.localScale = Vector3.one;
		_starImage.transform.localRotation = Quaternion.identity;
		// Resets the star to grey and to its rest pose, since an earlier show may have left it
		// highlighted, scaled or rotated.
		_starImage.color = new Color(0.4f, 0.4f, 0.4f, 1);
		_starImage.gameObject.SetActive(bestTotalMoney > 0);

		gameObject.SetActive(true);

		// Force update weird bug
		yield return new WaitForEndOfFrame();

		// Float ratio of current money to goal, e.g. 750 / 1000 = 0.75 shows "75"; flooring makes
		// 999 / 1000 show "99", not "100".
		float percent = (float)currentTotalMoney / (float)totalMoneyGoal;
		_gaugeImage.CustomMaterial.SetFloat("_Percent", percent);
		int percentInt = Mathf.FloorToInt(percent * 100f);
		_percentTextField.text = percentInt.ToString();


		float delay = 4; // Time to wait that the "mech" lands

		// Scrambles digits into the final amount over 0.6 s after the 4 s delay, on unscaled time.
		_currentTotalMoneyTextField.DOText(DataHelper.FormatMoney(currentTotalMoney), 0.6f, false, ScrambleMode.Numerals).SetUpdate(true).SetDelay(delay);

		// The new-best effects start when the count finishes, at 4.6 s.
		delay += 0.6f;

		// Strict comparison, so equalling the best is not treated as a new best.
		if(bestTotalMoney < currentTotalMoney)
		{
			// Yellow highlight color
			_starImage.DOColor(ScriptableObjectsManager.Settings.HighlightColor, 0.2f).SetUpdate(true).SetDelay(delay);
			// Star punch effect
			_starImage.transform.DOPunchScale(new(1.2f, 1.2f, 1.2f), 0.4f).SetUpdate(true).SetDelay(delay);
			// Star rotation
			_starImage.transform.DOLocalRotate(new(0f, 0f, 1440f), 0.6f, RotateMode.FastBeyond360).SetUpdate(true).SetDelay(delay);

			PersistenceManager.SoundManager.PlayNewBestScoreSound(delay);
		}

		// Reset before the gate opens, so the wait loop below blocks until a fresh click arrives.
		PlayerChoice = LostPanelPlayerChoiceEnum.Unknown;

		StartCoroutine(DoDelayStartListeningToUserInput());

		while(PlayerChoice == LostPanelPlayerChoiceEnum.Unknown)
		{
			yield return null;
		}
	}

	public void OnPlayerChoiceButtonClick(int choice)
	{
		if(_listenToUserInput)
		{
			StopListeningToUserInput();

			if(PlayerChoice == LostPanelPlayerChoiceEnum.Unknown)
			{
				// The int from the button event is cast as is; passing 0 gives Unknown, and the
				// waiting loop keeps going.
				PlayerChoice = (LostPanelPlayerChoiceEnum)choice;
			}

			PersistenceManager.SoundManager.PlayButtonSound();
		}
	}

	public void HidePanel()
	{
		StopListeningToUserInput();

		EventSystem.current.SetSelectedGameObject(null);
		// Turns off every input map; SkipButtonDisplayed later turns the UI category back on.
		InputControlsHelper.SetAllMapsEnabled(false);

		gameObject.SetActive(false);
	}

	private IEnumerator DoDelayStartListeningToUserInput(float delay = 0.4f)
	{
		yield return new WaitForSecondsRealtime(delay);

		StartListeningToUserInput();
	}



	private void StartListeningToUserInput()
	{
		_listenToUserInput = true;
	}

	private void StopListeningToUserInput()
	{
		_listenToUserInput = false;
	}

	/// <summary>
	/// Called through button event
	/// </summary>
	public void TweenClouds()
	{
		_cloudTopLeftRT.DOBlendableLocalMoveBy(new Vector2(25, -25), 2.8f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
		_cloudBottomRightRT.DOBlendableLocalMoveBy(new Vector2(25, 25), 3f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
	}

	/// <summary>
	/// Called through button event
	/// </summary>
	public void EnableThunderstruck()
	{
		_enableThunderstruck = true;
	}

	/// <summary>
	/// Called through button event
	/// </summary>
	public void StartCutscene()
	{
		// Needs DoAnimateShow to have run first, and the Lost cutscene prefab must carry a
		// PlayableDirector, or this throws.
		_cutsceneGameObject.GetComponent<PlayableDirector>().Play();
	}

	/// <summary>
	/// Called through button event
	/// </summary>
	public void SkipButtonDisplayed()
	{
		InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.UI);
		// Focuses the skip button so a controller can press it without moving the selection first.
		EventSystem.current.SetSelectedGameObject(_skipButton.gameObject);
	}
}
