/*
 * Shows the day's loan profit or loss in a summary panel. Awake records the text's starting Y.
 * AnimateDisplay formats the signed amount, fades the panel in and bobs the text. AnimateHide and
 * ResetAndHide stop the tweens, and ResetAndHide also snaps the text back and deactivates the
 * object.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class DailyInfluencerSummaryPanelUIController : MonoBehaviour
{
	[SerializeField]
	private CanvasGroup _loanCanvasGroup;

	[SerializeField]
	private TextMeshProUGUI _dailyLoanProfitTextField;

	private bool _posInitialized;

	private float _loanDataOriginPositionY;

	private void Awake()
	{
		this._loanDataOriginPositionY = this._dailyLoanProfitTextField.transform.position.y;
		this._posInitialized = true;
	}

	private void OnDestroy()
	{
		this.DoKillAnyAnimation();
	}

	public void AnimateDisplay(int dailyLoanProfit)
	{
		this.ResetAndHide();
		// A zero profit leaves the panel hidden and inactive from the reset above.
		if (dailyLoanProfit != 0)
		{
			if (dailyLoanProfit > 0)
			{
				this._dailyLoanProfitTextField.text = "+" + DataHelper.FormatMoney(dailyLoanProfit);
				this._dailyLoanProfitTextField.color = Color.white;
			}
			else
			{
				// Losses print a minus sign before the formatted absolute value, in the settings'
				// negative color.
				this._dailyLoanProfitTextField.text = "-" + DataHelper.FormatMoney(Mathf.Abs(dailyLoanProfit));
				this._dailyLoanProfitTextField.color = ScriptableObjectsManager.Settings.NegativeColor;
			}
			base.gameObject.SetActive(value: true);
			this._loanCanvasGroup.DOFade(1f, 0.4f).SetDelay(0.6f);
			if (this._posInitialized)
			{
				// The text bobs 2 units above the recorded origin and back, looping until the
				// tween is killed.
				this._dailyLoanProfitTextField.transform.DOMoveY(this._loanDataOriginPositionY + 2f, 0.8f).SetLoops(-1, LoopType.Yoyo);
			}
		}
	}

	public void AnimateHide(float duration = 0.3f)
	{
		this.DoKillAnyAnimation();
		this._loanCanvasGroup.DOFade(0f, duration);
	}

	public void ResetAndHide()
	{
		this.DoKillAnyAnimation();
		this._loanCanvasGroup.alpha = 0f;
		if (this._posInitialized)
		{
			// A zero-duration tween snaps the text straight to its origin.
			this._dailyLoanProfitTextField.transform.DOMoveY(this._loanDataOriginPositionY, 0f);
		}
		base.gameObject.SetActive(value: false);
	}

	private void DoKillAnyAnimation()
	{
		this._dailyLoanProfitTextField.transform.DOKill();
		this._loanCanvasGroup.DOKill();
	}
}
