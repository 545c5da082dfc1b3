/*
 * Shows the last page of a map with an optional playable solution for the currently selected map.
 * On Awake it looks up the map config from the session's selected entry and map IDs and, if that
 * config has a solution prefab, spawns it under a placeholder. DisplaySolution swaps the last-page
 * panel for the playing solution, and Display and Hide both stop any playback so the page always
 * reopens on the panel.
 */
using UnityEngine;
using TMPro;

public class SolucePageUIController : MonoBehaviour
{
	[SerializeField] GameObject _lastPagePanel;
	[SerializeField] TextMeshProUGUI _spoilerAlertTextField;

    [SerializeField] TextMeshProUGUI _tempNoSolution;
    [SerializeField] GameObject _solucePlaceHolder;
	SolucePlayerController _solucePlayer;
	public bool HasASoluce => _solucePlayer != null;

	private void Awake()
    {
		InstantiateSoluce();
	}

	public bool IsDisplayingSolution { get; private set; }

	public void Display()
	{
		gameObject.SetActive(true);
		// The spoiler warning is shown only when a solution player exists.
		_spoilerAlertTextField.gameObject.SetActive(HasASoluce);
		if (IsDisplayingSolution) StopDisplayingSolution();
	}

	public void Hide()
	{
		if (IsDisplayingSolution) StopDisplayingSolution();
		gameObject.SetActive(false);
	}

	public void DisplaySolution()
	{
		_lastPagePanel.SetActive(false);
		_solucePlaceHolder.gameObject.SetActive(true);
		// Assumes a solution was instantiated; HasASoluce tells callers whether one exists.
		_solucePlayer.StartPlayingSolution();
		IsDisplayingSolution = true;
	}

	void StopDisplayingSolution()
	{
		_solucePlayer.StopPlayingSolution();
		_solucePlaceHolder.gameObject.SetActive(false);
		_lastPagePanel.SetActive(true);
		_spoilerAlertTextField.gameObject.SetActive(HasASoluce);
		IsDisplayingSolution = false;
	}

	public void InstantiateSoluce()
	{
		MapConfigSO mapConfig = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapConfigFromEntryAndMapIDs(
			UserDataManager.GameSession_SelectedMapEntryID,
			UserDataManager.GameSession_SelectedMapID,
			searchInMapOfTheMoment: true);
        if (mapConfig != null && mapConfig.SolucePrefab != null)
        {
            // Spawned at the placeholder's position as its child, then kept inactive until
            // DisplaySolution.
            GameObject SoluceInst = Instantiate(mapConfig.SolucePrefab, _solucePlaceHolder.transform.position, Quaternion.identity, _solucePlaceHolder.transform);
            _solucePlayer = SoluceInst.GetComponent<SolucePlayerController>();
            _solucePlaceHolder.gameObject.SetActive(false);
        }
	}

    public void RefreshMapConfig()
    {
        if(_solucePlayer != null)
        {
            // The old solution is destroyed before a new one is spawned for the current map
            // config.
            DestroyImmediate(_solucePlayer.gameObject);
        }
        InstantiateSoluce();
    }
}
