/*
 * Runs the HUD panel for day progress and the money objective. Setup sets the day counters and the
 * objective, OnDayStarting and OnDayEnding rotate the night-and-day dial and switch the
 * play-button animation, and UpdateCompletion drives the percent text and a shader gauge.
 * AnimateDisplayObjectiveDetail fades the objective in and out on unscaled time;
 * ResetAndHideObjectiveDetail, called from Awake, kills those fades and hides both texts.
 * _lastCurrentDay is the displayed day, advanced locally by OnDayEnding.
 */
using DG.Tweening;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CompletionPanelUIController : MonoBehaviour
{
	[SerializeField]
	private CustomMaterialImage _gaugeImage;

	[SerializeField]
	private TextMeshProUGUI _percentTextField;

	[SerializeField]
	private GameObject _percentCharacter;

	[SerializeField]
	private TextMeshProUGUI _currentDayTextField;

	[SerializeField]
	private TextMeshProUGUI _totalDayTextField;

	[SerializeField]
	private NightAndDayUIController _nightAndDayUIController;

	[SerializeField]
	private Animator _playButtonAnimator;

	[SerializeField]
	private TextMeshProUGUI _objectiveText;

	[SerializeField]
	private TextMeshProUGUI _objectiveTextField;

	private int _lastCurrentDay;

	private int _lastCompletionPercent;

	[SerializeField]
	private Image _objectiveGlyph;

	[SerializeField]
	private Image _togglePlayGlyph;

	private bool _isDisplayingControllerGlyphs;

	private void Awake()
	{
		this.ResetAndHideObjectiveDetail();
	}

	private void Update()
	{
		// This runs once: after console or joystick input is seen, the glyphs stay visible because
		// the flag is never cleared.
		if (!_isDisplayingControllerGlyphs && (Application.isConsolePlatform || InputControlsHelper.GetControllerType() == ControllerType.Joystick))
		{
			_isDisplayingControllerGlyphs = true;
			_objectiveGlyph.gameObject.SetActive(value: true);
			_togglePlayGlyph.gameObject.SetActive(value: true);
		}
	}

	private void OnEnable()
	{
	}

	public void Setup(int currentDay, int totalDays, long totalMoneyGoal, float percent)
	{
		this._lastCurrentDay = currentDay;
		this._currentDayTextField.text = this._lastCurrentDay.ToString();
		this._totalDayTextField.text = totalDays.ToString();
		// A goal of zero or below means there is no target: the objective reads ∞, the gauge is
		// filled, and the percent text and sign are hidden.
		if (totalMoneyGoal > 0)
		{
			this._objectiveTextField.text = DataHelper.FormatMoney(totalMoneyGoal);
			this.UpdateCompletion(percent);
		}
		else
		{
			this._objectiveTextField.text = "∞";
			this.UpdateCompletion(1f);
			this._percentTextField.gameObject.SetActive(value: false);
			this._percentCharacter.SetActive(value: false);
		}
		this._nightAndDayUIController.Reset();
		this._playButtonAnimator.Play("PlayButtonNight");
	}

	public void OnDayStarting()
	{
		this._nightAndDayUIController.Rotate();
		this._playButtonAnimator.Play("PlayButtonDay");
	}

	public void OnDayEnding(bool hasDaysLeft = true)
	{
		if (hasDaysLeft)
		{
			// The counter advances and punch-scales only when days remain; the dial rotates and
			// the button returns to night either way.
			this._lastCurrentDay++;
			this._currentDayTextField.text = _lastCurrentDay.ToString();
			this._currentDayTextField.transform.DOPunchScale(new Vector3(1.5f, 1.5f, 1f), 0.4f);
		}
		this._nightAndDayUIController.Rotate();
		this._playButtonAnimator.Play("PlayButtonNight");
	}

	public void SetDaySpeed(int daySpeed)
	{
		// The int is cast to DaySpeedEnum; a value matching none of the three cases leaves the
		// animation unchanged.
		switch ((DaySpeedEnum)daySpeed)
		{
		case DaySpeedEnum.Normal:
			this._playButtonAnimator.Play("PlayButtonDay");
			break;
		case DaySpeedEnum.Speed:
			this._playButtonAnimator.Play("PlayButtonDaySpeed");
			break;
		case DaySpeedEnum.ExtraSpeed:
			this._playButtonAnimator.Play("PlayButtonDayExtraSpeed");
			break;
		}
	}

	public void UpdateCompletion(float percent)
	{
		percent = Mathf.Clamp(percent, 0f, 1f);
		// Text and gauge are rewritten only when the floored whole percent changes. For example,
		// 0.456 and 0.459 both give 45, so the second call writes nothing. The cached value starts
		// at 0, so a first call under 1% also writes nothing.
		int completionPercent = Mathf.FloorToInt(percent * 100f);
		if (completionPercent != this._lastCompletionPercent)
		{
			this._lastCompletionPercent = completionPercent;
			this._percentTextField.text = _lastCompletionPercent.ToString();
			this._gaugeImage.CustomMaterial.SetFloat("_Percent", percent);
		}
	}

	public void AnimateSetupForNextMilestone(int totalDays, long totalMoneyGoal, float percent)
	{
		this._playButtonAnimator.Play("PlayButtonDay");
		this._totalDayTextField.text = totalDays.ToString();
		this._objectiveTextField.text = DataHelper.FormatMoney(totalMoneyGoal);
		this.UpdateCompletion(percent);
		this.AnimateDisplayObjectiveDetail(0.4f);
	}

	public void AnimateDisplayObjectiveDetail(float delay = 0f, float duration = 1.8f)
	{
		this.ResetAndHideObjectiveDetail();
		this._objectiveText.gameObject.SetActive(value: true);
		this._objectiveTextField.gameObject.SetActive(value: true);
		// With a delay of 0.4 and the default duration of 1.8: the label fades in at 0.4–0.8 s and
		// the value at 0.6–1.0 s; the label fades out at 2.2–3.2 s and the value at 2.4–3.4 s.
		// Independent updates ignore the time scale.
		this._objectiveText.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay)
			.SetUpdate(isIndependentUpdate: true);
		this._objectiveTextField.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay + 0.2f)
			.SetUpdate(isIndependentUpdate: true);
		this._objectiveText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + duration)
			.SetUpdate(isIndependentUpdate: true);
		this._objectiveTextField.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + duration + 0.2f)
			.SetUpdate(isIndependentUpdate: true);
	}

	private void KillAnyObjectiveDetailAnimation()
	{
		this._objectiveText.DOKill();
		this._objectiveTextField.DOKill();
	}

	public void ResetAndHideObjectiveDetail()
	{
		// Killing the tweens first stops pending delayed fades from bringing the texts back after
		// they are hidden.
		this.KillAnyObjectiveDetailAnimation();
		this._objectiveText.alpha = 0f;
		this._objectiveTextField.alpha = 0f;
		this._objectiveText.gameObject.SetActive(value: false);
		this._objectiveTextField.gameObject.SetActive(value: false);
	}
}
