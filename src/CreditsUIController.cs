/*
 * Plays the credits scene as a timed coroutine. After each wait, the next canvas group cross-fades
 * in and its text displayers are enabled. Near the end, the watched-till-the-end achievement is
 * granted unless the player has left, and the scene then returns to the menu. Update lets the
 * cancel action skip at any time, and _hasQuit records that the player left.
 */
using System.Collections;
using DG.Tweening;
using Unity.VectorGraphics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreditsUIController : MonoBehaviour
{
	[SerializeField]
	private GameObject _firstSelectableGameObject;

	[SerializeField]
	private CanvasGroup _canvasGroupPanel1;

	[SerializeField]
	private CanvasGroup _canvasGroupPanel2;

	[SerializeField]
	private CanvasGroup _canvasGroupPanel3;

	[SerializeField]
	private TextDisplayer _marketingTextDisplayer;

	[SerializeField]
	private TextDisplayer _translationTextDisplayer;

	[SerializeField]
	private TextDisplayer _testersTextDisplayer;

	[SerializeField]
	private SVGImage _walkerImageBetweenMarketingAndTranslation;

	[SerializeField]
	private Text _versionText;

	private bool _hasQuit;

	[SerializeField]
	private float _durationBeforePanel2 = 20f;

	[SerializeField]
	private float _durationBeforePanel3 = 20f;

	[SerializeField]
	private float _durationAfterPanel3 = 20f;

	private IEnumerator Start()
	{
		ApplicationHelper.SetActiveScene(base.gameObject.scene);
		InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.UI);
		EventSystem.current.SetSelectedGameObject(this._firstSelectableGameObject);
		this._versionText.text = "v" + Application.version;
		// With the 20 s defaults, the panels change at 20 s and 40 s, the achievement check runs
		// at 55 s (75% of the last wait), and the menu transition starts at 60 s. WaitForSeconds
		// follows scaled time.
		yield return new WaitForSeconds(this._durationBeforePanel2);
		this._canvasGroupPanel1.DOFade(0f, 0.5f);
		this._canvasGroupPanel2.DOFade(1f, 0.5f);
		this._marketingTextDisplayer.enabled = true;
		this._walkerImageBetweenMarketingAndTranslation.DOFade(1f, 1f).SetDelay(2.8f);
		this._translationTextDisplayer.enabled = true;
		yield return new WaitForSeconds(this._durationBeforePanel3);
		this._canvasGroupPanel2.DOFade(0f, 0.5f);
		this._canvasGroupPanel3.DOFade(1f, 0.5f);
		this._testersTextDisplayer.enabled = true;
		yield return new WaitForSeconds(this._durationAfterPanel3 * 0.75f);
		// Skipping before this point sets _hasQuit, so leaving early never grants the achievement.
		if (!this._hasQuit)
		{
			PersistenceManager.AchievementManager.CompleteAchievement(AchievementEnum.WatchedCreditsTillTheEnd);
		}
		yield return new WaitForSeconds(this._durationAfterPanel3 * 0.25f);
		this.OnSkipButtonClick();
	}

	private void Update()
	{
		// The flag stops a repeated cancel from starting a second transition.
		if (!this._hasQuit && InputControlsHelper.GetButtonDown(RewiredConsts.Action.UICancel))
		{
			this.OnSkipButtonClick();
		}
	}

	public void OnSkipButtonClick()
	{
		this._hasQuit = true;
		PersistenceManager.SoundManager.PlayButtonSound();
		PersistenceManager.SceneTransitionUIController.TransitionToScene("MenuScene");
	}
}
