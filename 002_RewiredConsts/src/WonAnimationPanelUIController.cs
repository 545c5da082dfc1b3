using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Win screen, the twin of LostAnimationPanelUIController: it spawns the win cutscene, shows the
/// winning or continuing sentence with the earnings, then waits for the player's choice.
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

	public WonPanelPlayerChoiceEnum PlayerChoice { get; private set; }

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
		throw new NotImplementedException();
	}

	public IEnumerator DoAnimateShowAtEndOfGame(
		LeaderboardSO leaderboard,
		CutsceneManager cutsceneManager,
		WinningSentenceSO winningSentence,
		long previousMaxTotalMoney,
		long currentTotalMoney,
		long totalMoneyGoal
	)
	{
		throw new NotImplementedException();
	}

	public void HidePanel()
	{
		throw new NotImplementedException();
	}
}
