using System.Collections;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.EventSystems;

#pragma warning disable IDE0090 // Use 'new(...)'
/// <summary>
/// Win screen, the twin of LostAnimationPanelUIController: it spawns the win cutscene, shows the
/// winning or continuing sentence with the scores or the next milestone's goal, then waits for the
/// player's choice among the buttons the situation allows.
/// </summary>
public class WonAnimationPanelUIController : MonoBehaviour
{
	public enum WonPanelPlayerChoiceEnum
	{
		Unknown,
		Accept,
		Continue,
		Skip,
		Replay
	}

	/// <summary>
	/// Labels of Accept and Continue when no continuing sentence gives its own.
	/// </summary>
	private const string AcceptTerm = "won/accept";
	private const string ContinueTerm = "won/continue";

	[SerializeField]
	private TextMeshProUGUI _longTextField;

	[SerializeField]
	private TextMeshProUGUI _boxTextField;

	[SerializeField]
	private TextMeshProUGUI _footTextField;

	[SerializeField]
	private TextMeshProUGUI _sideTextField;

	[Header("Next milestone")]
	[SerializeField]
	private GameObject _nextMilestonePanel;

	[SerializeField]
	private TextMeshProUGUI _nextTextField;

	[SerializeField]
	private TextMeshProUGUI _nextTotalDaysGoalTextField;

	[SerializeField]
	private TextMeshProUGUI _nextTotalMoneyGoalTextField;

	[Header("Scores")]
	[SerializeField]
	private GameObject _scoresPanel;

	[SerializeField]
	private TextMeshProUGUI _currentTotalMoneyTextField;

	[SerializeField]
	private TextMeshProUGUI _bestTotalMoneyTextField;

	[SerializeField]
	private Image _starImage;

	[SerializeField]
	private TextMeshProUGUI _totalMoneyGoalTextField;

	[Header("Choices")]
	[SerializeField]
	private Button _acceptButton;

	[SerializeField]
	private TextMeshProUGUI _acceptTextField;

	[SerializeField]
	private Button _continueButton;

	[SerializeField]
	private TextMeshProUGUI _continueTextField;

	[SerializeField]
	private Button _skipButton;

	[SerializeField]
	private Button _replayButton;

	[SerializeField]
	private Transform _cutsceneParent;

	private GameObject _cutsceneGameObject;
	public WonPanelPlayerChoiceEnum PlayerChoice { get; private set; }

	private bool _listenToUserInput;

	/// <summary>
	/// Shown when the money goal is reached during a day. Accept is offered only with a next
	/// milestone to chain to, Continue only on a continuable map the player isn't forced to leave,
	/// Skip unless Accept is forced. The coroutine ends once a choice is made.
	/// </summary>
	public IEnumerator DoAnimateShowAtMoneyGoalReached(
		CutsceneManager cutsceneManager,
		WinningSentenceSO winningSentence,
		bool continuable,
		bool hasLeaderboard,
		MapChainingEnum chainType,
		WinContinuingSentenceSO winContinuingSentence,
		int nextTotalDaysGoal,
		long nextTotalMoneyGoal,
		bool forceToAccept
	)
	{
		// Leaderboards are switched off (StoreManager), so hasLeaderboard shows nothing more.
		bool canAccept = chainType != MapChainingEnum.None && nextTotalDaysGoal > -1;

		SpawnCutsceneAndPlayMusic(cutsceneManager);

		SetupSentence(winningSentence, winContinuingSentence);

		_nextMilestonePanel.SetActive(canAccept);
		if(canAccept)
		{
			_nextTotalDaysGoalTextField.text = nextTotalDaysGoal.ToString();
			_nextTotalMoneyGoalTextField.text = DataHelper.FormatMoney(nextTotalMoneyGoal);
		}
		_scoresPanel.SetActive(false);

		_acceptButton.gameObject.SetActive(canAccept);
		_continueButton.gameObject.SetActive(continuable && !(forceToAccept && canAccept));
		_skipButton.gameObject.SetActive(!(forceToAccept && canAccept));
		_replayButton.gameObject.SetActive(false);

		ShowAndStartWaitingForPlayerChoice();

		while(PlayerChoice == WonPanelPlayerChoiceEnum.Unknown)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Shown when the last day ends with the goal reached: the total against the goal and the
	/// previous best, then Replay or Skip.
	/// </summary>
	public IEnumerator DoAnimateShowAtEndOfGame(
		LeaderboardSO leaderboard,
		CutsceneManager cutsceneManager,
		WinningSentenceSO winningSentence,
		long previousMaxTotalMoney,
		long currentTotalMoney,
		long totalMoneyGoal
	)
	{
		// Leaderboards are switched off (StoreManager), so no leaderboard is ever passed.
		SpawnCutsceneAndPlayMusic(cutsceneManager);

		SetupSentence(winningSentence, null);

		_nextMilestonePanel.SetActive(false);
		_scoresPanel.SetActive(true);

		// A map without a money goal passes -1, shown as the completion panel does.
		_totalMoneyGoalTextField.text = totalMoneyGoal > 0 ? DataHelper.FormatMoney(totalMoneyGoal) : "∞";

		// Starts at "0". The real amount is scrambled in after the delay.
		_currentTotalMoneyTextField.text = "0";
		_bestTotalMoneyTextField.text = DataHelper.FormatMoney(previousMaxTotalMoney);
		// Best score and star are shown only when a previous best greater than 0 exists.
		_bestTotalMoneyTextField.gameObject.SetActive(previousMaxTotalMoney > 0);

		_starImage.transform.localScale = Vector3.one;
		_starImage.transform.localRotation = Quaternion.identity;
		_starImage.color = new Color(0.4f, 0.4f, 0.4f, 1);
		_starImage.gameObject.SetActive(previousMaxTotalMoney > 0);

		_acceptButton.gameObject.SetActive(false);
		_continueButton.gameObject.SetActive(false);
		_skipButton.gameObject.SetActive(true);
		_replayButton.gameObject.SetActive(true);

		float delay = 4; // Time to wait that the cutscene lands

		_currentTotalMoneyTextField.DOText(DataHelper.FormatMoney(currentTotalMoney), 0.6f, false, ScrambleMode.Numerals).SetUpdate(true).SetDelay(delay);

		delay += 0.6f;

		// Only a strictly higher score than the best triggers the highlight.
		if(previousMaxTotalMoney < currentTotalMoney)
		{
			_starImage.DOColor(ScriptableObjectsManager.Settings.HighlightColor, 0.2f).SetUpdate(true).SetDelay(delay);
			_starImage.transform.DOPunchScale(new(1.2f, 1.2f, 1.2f), 0.4f).SetUpdate(true).SetDelay(delay);
			_starImage.transform.DOLocalRotate(new(0f, 0f, 1440f), 0.6f, RotateMode.FastBeyond360).SetUpdate(true).SetDelay(delay);

			PersistenceManager.SoundManager.PlayNewBestScoreSound(delay);
		}

		ShowAndStartWaitingForPlayerChoice();

		while(PlayerChoice == WonPanelPlayerChoiceEnum.Unknown)
		{
			yield return null;
		}
	}

	private void SpawnCutsceneAndPlayMusic(CutsceneManager cutsceneManager)
	{
		// Cutscenes from earlier showings are destroyed before the new one is spawned.
		foreach(Transform child in _cutsceneParent)
		{
			Destroy(child.gameObject);
		}

		var cutscenePrefab = cutsceneManager.GetCutscenePrefab(CutsceneTypeEnum.Win);
		_cutsceneGameObject = Instantiate(cutscenePrefab);
		_cutsceneGameObject.transform.SetParent(_cutsceneParent);
		_cutsceneGameObject.transform.localPosition = Vector3.zero;
		_cutsceneGameObject.transform.localScale = Vector3.one;

		PersistenceManager.SoundManager.SetDay(1.5f);
		PersistenceManager.SoundManager.CrossfadeMusicTo(ScriptableObjectsManager.Audio.WinMusic.clip, ScriptableObjectsManager.Audio.WinMusic.volume);

		DebugHelper.Log("Cutscene: " + cutscenePrefab.name, false);
	}

	/// <summary>
	/// A winning sentence has a long text, a box and a foot; a continuing one a short text, a side
	/// text, the words before the next goal and its own Accept and Continue labels.
	/// </summary>
	private void SetupSentence(WinningSentenceSO winningSentence, WinContinuingSentenceSO winContinuingSentence)
	{
		if(winningSentence != null)
		{
			_longTextField.text = LocalizationManager.GetTranslation(winningSentence.LongKey.Key);
		}
		else if(winContinuingSentence != null)
		{
			_longTextField.text = LocalizationManager.GetTranslation(winContinuingSentence.ShortKey.Key);
		}
		SetOptionalText(_boxTextField, winningSentence?.BoxKey.Key);
		SetOptionalText(_footTextField, winningSentence?.FootKey.Key);
		SetOptionalText(_sideTextField, winContinuingSentence?.SideKey.Key);
		SetOptionalText(_nextTextField, winContinuingSentence?.NextKey.Key);

		_acceptTextField.text = LocalizationManager.GetTranslation(winContinuingSentence != null ? winContinuingSentence.AcceptKey.Key : AcceptTerm);
		_continueTextField.text = LocalizationManager.GetTranslation(winContinuingSentence != null ? winContinuingSentence.RefuseKey.Key : ContinueTerm);
	}

	private void SetOptionalText(TextMeshProUGUI textField, string key)
	{
		if(key != null && LocalizationManager.TryGetTranslation(key, out string text))
		{
			textField.text = text;
			textField.gameObject.SetActive(true);
		}
		else
		{
			textField.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The showing coroutines end only once PlayerChoice leaves Unknown. The caller reads
	/// PlayerChoice afterwards.
	/// </summary>
	private void ShowAndStartWaitingForPlayerChoice()
	{
		gameObject.SetActive(true);

		// Reset before the wait, which polls once per frame.
		PlayerChoice = WonPanelPlayerChoiceEnum.Unknown;

		StartCoroutine(DoDelayStartListeningToUserInput());
	}

	public void OnPlayerChoiceButtonClick(int choice)
	{
		if(_listenToUserInput)
		{
			StopListeningToUserInput();

			// Only the first choice is kept.
			if(PlayerChoice == WonPanelPlayerChoiceEnum.Unknown)
			{
				PlayerChoice = (WonPanelPlayerChoiceEnum)choice;
			}

			PersistenceManager.SoundManager.PlayButtonSound();
		}
	}

	public void HidePanel()
	{
		StopListeningToUserInput();

		EventSystem.current.SetSelectedGameObject(null);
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
	public void StartCutscene()
	{
		// Needs DoAnimateShow... to have spawned the cutscene first.
		_cutsceneGameObject.GetComponent<PlayableDirector>().Play();
	}

	/// <summary>
	/// Called through button event
	/// </summary>
	public void ChoiceButtonsDisplayed()
	{
		// Menu input returns with focus on the first choice offered, so a controller can press it.
		InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.UI);
		foreach(Button button in new[] { _acceptButton, _replayButton, _continueButton, _skipButton })
		{
			if(button.gameObject.activeSelf)
			{
				EventSystem.current.SetSelectedGameObject(button.gameObject);
				break;
			}
		}
	}
}
