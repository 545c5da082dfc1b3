/*
 * Shows the language buttons with the current language checked and focused, switches the
 * localization language when a button reports one, and returns to the menu scene on Cancel. Input
 * is gated by _listenToUserInput. The flag starts false and is set only after a 0.4 s realtime
 * delay. Each accepted action clears it first. A language change reopens the gate after another
 * 0.4 s, while Back leaves it closed for the rest of the scene.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Rewired;
using UnityEngine.EventSystems;

#pragma warning disable CS0618
public class LanguageSelectionSceneUIController : MonoBehaviour
{
	[SerializeField]
	private List<CheckableButtonUIController> _languageButtons;

	/// <summary>
	/// False until the first delayed coroutine finishes, so clicks and Cancel during the first 0.4
	/// s are ignored.
	/// </summary>
	private bool _listenToUserInput;



	private void Awake()
	{

	}

	private void Start()
	{
		ApplicationHelper.SetActiveScene(gameObject.scene);

		// Returns null when no button ID equals the current language; every button is then
		// unchecked and nothing gets focus.
		var currentSelectedButton = SetSelectedButton(LocalizationManager.CurrentLanguage);
		if (currentSelectedButton != null)
		{
			EventSystem.current.SetSelectedGameObject(currentSelectedButton.gameObject);
		}

		StartCoroutine(DoDelayStartListeningToUserInput(0.4f));
	}

	private void Update()
	{
		// Cancel is polled every frame, so OnBackButtonClick's gate is what stops a held or
		// repeated press from starting several transitions.
		if (InputControlsHelper.GetButtonDown(InputControlsHelper.InputButton.Cancel))
		{
			OnBackButtonClick();
		}
	}

	public void OnBackButtonClick()
	{
		if (_listenToUserInput)
		{
			StopListeningToUserInput();
			PersistenceManager.SoundManager.PlayButtonSound();
			PersistenceManager.SceneTransitionUIController.TransitionToScene("MenuScene");
		}
	}

	public void OnLanguageChanged(string language)
	{
		if (_listenToUserInput)
		{
			StopListeningToUserInput();

			// Choosing the language already in use does nothing but still closes and reopens the
			// gate.
			if (LocalizationManager.HasLanguage(language))
			{
				if (language != LocalizationManager.CurrentLanguage)
				{
					LocalizationManager.CurrentLanguage = language;
					DebugHelper.Log("Language changed to: " + LocalizationManager.CurrentLanguage);

					SetSelectedButton(language);

					PersistenceManager.SoundManager.PlayButtonSound();
				}
			}
			else
			{
				DebugHelper.LogError("Unknown language: " + language);

				PersistenceManager.SoundManager.PlayNegativeSound();
			}

			StartCoroutine(DoDelayStartListeningToUserInput(0.4f));
		}
	}

	private CheckableButtonUIController SetSelectedButton(string language)
	{
		CheckableButtonUIController newSelectedButton = null;

		foreach (var languageButton in _languageButtons)
		{
			// Exact string match against each button ID; if several buttons share the ID, all are
			// checked and the last one is returned.
			bool buttonIsSelectedButton = languageButton.ID == language;

			languageButton.Check(buttonIsSelectedButton);

			if (buttonIsSelectedButton)
			{
				newSelectedButton = languageButton;
			}
		}

		return newSelectedButton;
	}



	private IEnumerator DoDelayStartListeningToUserInput(float delay = 0.2f)
	{
		// Realtime wait, so a timeScale of zero does not keep the gate shut.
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
}
