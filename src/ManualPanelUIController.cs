/*
 * Runs the manual: numbered pages, each with a button, followed by a solution page. Awake marks
 * buttons discovered up to the saved index and opens either page 0 or the solution page.
 * _selectedPageIndex indexes both lists for normal pages; SOLUCE_INDEX, like any index at or above
 * the button count, selects the solution page. Continue moves one step at a time, discovering and
 * saving the next page, then opening the solution page, then revealing the solution. Every action
 * closes the input gate, which reopens after 0.2 s of real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ManualPanelUIController : MonoBehaviour
{
	[SerializeField]
	private List<DiscoverableButtonUIController> _pageButtons;

	[SerializeField]
	private List<ManualPageUIController> _pages;

	[SerializeField]
	private DiscoverableButtonUIController _soluceButton;

	[SerializeField]
	private SolucePageUIController _solucePage;

	[SerializeField]
	private Button _continueButton;

	private bool _listenToUserInput;

	private int _selectedPageIndex = -1;

	private int SOLUCE_INDEX = 10; // Magic number

	private void Awake()
	{
		int lastDiscoveredPage = UserDataManager.GameData_ManualDiscoveredIndex;

		bool lowerPageDiscovered = true;

		// Once a button past the saved index is reached, it and all later buttons stay
		// undiscovered; e.g. saved index 2 with five buttons discovers 0–2 only. The solution
		// button is discovered only if every page is.
		for(int i = 0; i < _pageButtons.Count; i++)
		{
			if(lowerPageDiscovered && i > lastDiscoveredPage)
			{
				// Stop displaying the next buttons as discovered
				lowerPageDiscovered = false;
			}

			_pageButtons[i].SetDiscovered(lowerPageDiscovered);
		}

		_soluceButton.SetDiscovered(lowerPageDiscovered);

		// Display latest discovered page
		SetSelectedPageIndex(lowerPageDiscovered ? SOLUCE_INDEX : 0);
	}

	private void Update()
	{
		if(_listenToUserInput)
		{
			// Right bumper only moves focus to Continue. Left bumper goes back one page, or from
			// the solution page to the last page, and does nothing on page 0.
			if(InputControlsHelper.GetButtonDown(InputControlsHelper.InputButton.RightBumper))
			{
				if(_continueButton.gameObject.activeInHierarchy)
				{
					EventSystem.current.SetSelectedGameObject(_continueButton.gameObject);
				}
			}
			else if(InputControlsHelper.GetButtonDown(InputControlsHelper.InputButton.LeftBumper))
			{
				if(_selectedPageIndex == SOLUCE_INDEX)
				{
					OnPageButtonClick(_pageButtons.Count - 1);
				}
				else if(_selectedPageIndex < _pageButtons.Count && _selectedPageIndex > 0)
				{
					OnPageButtonClick(_selectedPageIndex - 1);
				}
			}
		}
	}

	public void DisplayPanel()
	{
		gameObject.SetActive(true);
		// Re-applying the same index hides and redisplays the current page, refreshing its
		// Continue visibility.
		SetSelectedPageIndex(_selectedPageIndex);

		InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.UI);
		InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.IG_UIManual);

		if(_continueButton.gameObject.activeInHierarchy)
		{
			EventSystem.current.SetSelectedGameObject(_continueButton.gameObject);
		}
		else
		{
			EventSystem.current.SetSelectedGameObject(_soluceButton.gameObject);
		}

		StartCoroutine(DoDelayStartListeningToUserInput());
	}

	public void HidePanel()
	{
		StopListeningToUserInput();

		EventSystem.current.SetSelectedGameObject(null);
		InputControlsHelper.SetAllMapsEnabled(false);

		gameObject.SetActive(false);
	}

	public void RefreshMapConfig()
	{
		_solucePage.RefreshMapConfig();
	}

	private IEnumerator DoDelayStartListeningToUserInput(float delay = 0.2f)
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

	private void SetSelectedPageIndex(int newSelectedIndex)
	{
		// -1 only before the first selection, when there is nothing to hide.
		if(_selectedPageIndex > -1)
		{
			// Remove highlight from button and hide the page
			if(_selectedPageIndex < _pageButtons.Count)
			{
				_pageButtons[_selectedPageIndex].SetSelected(false);
				_pages[_selectedPageIndex].Hide();
			}
			else
			{
				_soluceButton.SetSelected(false);
				// Brings back the Continue button that was hidden once the solution was revealed,
				// or that was off because there is no solution.
				if(!_solucePage.HasASoluce || _solucePage.IsDisplayingSolution)
				{
					_continueButton.gameObject.SetActive(true);
				}
				_solucePage.Hide();
			}
		}

		_selectedPageIndex = newSelectedIndex;

		// Fix highlight to button and display page
		if(_selectedPageIndex < _pageButtons.Count)
		{
			_pageButtons[_selectedPageIndex].SetSelected(true);
			_pages[_selectedPageIndex].Display();
		}
		else
		{
			_soluceButton.SetSelected(true);
			_solucePage.Display();
			// Continue shows on the solution page only when there is a solution to reveal.
			_continueButton.gameObject.SetActive(_solucePage.HasASoluce);
		}
	}

	/// <summary>
	/// Called through button event
	/// </summary>
	public void OnPageButtonClick(int pageIndex)
	{
		if(_listenToUserInput && _selectedPageIndex != pageIndex)
		{
			// pageIndex must be below the button count; the solution page has its own handler.
			if(_pageButtons[pageIndex].IsDiscovered)
			{
				PersistenceManager.SoundManager.PlayButtonSound();

				StopListeningToUserInput();

				SetSelectedPageIndex(pageIndex);

				StartCoroutine(DoDelayStartListeningToUserInput());
			}
			else
			{
				PersistenceManager.SoundManager.PlayNegativeSound();
			}
		}
	}

	/// <summary>
	/// Called through button event
	/// </summary>
	public void OnContinueButtonClick()
	{
		if(_listenToUserInput)
		{
			StopListeningToUserInput();

			PersistenceManager.SoundManager.PlayButtonSound();

			// With five buttons, indices 0–3 go to the next page, index 4 opens the solution page,
			// and the solution page reveals the solution.
			if(_selectedPageIndex < _pageButtons.Count - 1)
			{
				int nextPageIndex = _selectedPageIndex + 1;

				if(!_pageButtons[nextPageIndex].IsDiscovered)
				{
					_pageButtons[nextPageIndex].SetDiscovered(true);
					// Progress is saved only the first time a page is reached, so the stored index
					// grows by one each time.
					UserDataManager.UpdateGameData_ManualDiscoveredIndex(nextPageIndex);
				}

				SetSelectedPageIndex(_selectedPageIndex + 1);
			}
			else if(_selectedPageIndex == _pageButtons.Count - 1)
			{
				if(!_soluceButton.IsDiscovered)
				{
					_soluceButton.SetDiscovered(true);
				}

				// Focus is cleared before switching and set again after, once Continue's
				// visibility for the solution page is known.
				EventSystem.current.SetSelectedGameObject(null);
				SetSelectedPageIndex(SOLUCE_INDEX);

				if(_continueButton.gameObject.activeInHierarchy)
				{
					EventSystem.current.SetSelectedGameObject(_continueButton.gameObject);
				}
				else
				{
					EventSystem.current.SetSelectedGameObject(_soluceButton.gameObject);
				}
			}
			else
			{
				EventSystem.current.SetSelectedGameObject(_soluceButton.gameObject);
				// Chosen to display the solution
				_solucePage.DisplaySolution();
				// Nothing follows the revealed solution, so Continue is hidden.
				_continueButton.gameObject.SetActive(false);
			}

			StartCoroutine(DoDelayStartListeningToUserInput());
		}
	}

	/// <summary>
	/// Called through button event
	/// </summary>
	public void OnSoluceButtonClick()
	{
		if(_listenToUserInput && _selectedPageIndex != SOLUCE_INDEX)
		{
			if(_soluceButton.IsDiscovered)
			{
				PersistenceManager.SoundManager.PlayButtonSound();

				StopListeningToUserInput();

				SetSelectedPageIndex(SOLUCE_INDEX);

				StartCoroutine(DoDelayStartListeningToUserInput());
			}
			else
			{
				PersistenceManager.SoundManager.PlayNegativeSound();
			}
		}
	}
}
