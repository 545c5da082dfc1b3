/*
 * Shows the stats of one saved day for the session's selected map: day number, money, total money
 * and, when the map has a money goal, a completion gauge. Map config values are cached in Awake
 * and again by RefreshMapConfig, and UpdateValues reads those cached values. A new map selection
 * therefore needs a refresh before the values are updated. Saved-day index 0 stands for the map's
 * starting state, and higher indices read recorded days one slot lower. Axis data passed to
 * RaiseOnMoveHandlingEvent is forwarded to subscribers.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectedSavedDayPanelUIController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _dayNumberText;
    [SerializeField]
    private TextMeshProUGUI _totalDaysText;
    [SerializeField]
    private CustomMaterialImage _gaugeImage;
    [SerializeField]
    private TextMeshProUGUI _percentTextField;

    [SerializeField]
    private TextMeshProUGUI _currentMoneyText;
    [SerializeField]
    private TextMeshProUGUI _currentTotalMoneyText;

    [SerializeField]
    private GameObject _completionPercentPanel;

    public GameObject SelectableGameObject;

    public event EventHandler<AxisEventData> OnMoveHandlingEvent;
    public void RaiseOnMoveHandlingEvent(AxisEventData args)
    {
        OnMoveHandlingEvent?.Invoke(this, args);
    }

    private void Awake()
    {
        SetupMapConfigInfo();
    }

    private long _startingMoney;
    private long _totalMoneyGoal;
    private void SetupMapConfigInfo()
    {
        var mapConfig = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapConfigFromEntryAndMapIDs(UserDataManager.GameSession_SelectedMapEntryID, UserDataManager.GameSession_SelectedMapID);
        _startingMoney = mapConfig.StartingMoney;

        if (mapConfig.HasMoneyGoal)
        {
            _totalMoneyGoal = mapConfig.TotalMoneyGoal;
            _completionPercentPanel.SetActive(true);
        }
        else
        {
            // A goal of -1 makes UpdateValues leave the gauge and percent text untouched, because
            // it only writes them when the goal is positive.
            _totalMoneyGoal = -1; // Play mode.
            _completionPercentPanel.SetActive(false);
        }

        _totalDaysText.text = mapConfig.TotalDaysGoal.ToString();
    }

    public void UpdateValues(int savedDayIndex)
    {
        // Index 0 is the map's starting state rather than a saved record: day 1, the starting
        // money and a zero total.
        if (savedDayIndex == 0)
        {
            _dayNumberText.text = "1";
            _currentMoneyText.text = DataHelper.FormatMoney(_startingMoney);
            _currentTotalMoneyText.text = "0";
            if (_totalMoneyGoal > 0)
            {
                _percentTextField.text = "0";
                _gaugeImage.CustomMaterial.SetFloat("_Percent", 0.0f);
            }
        }
        else
        {
            // The index is shifted by one because slot 0 is the starting state, so slot 3 reads
            // the record at index 2.
            var mapDay = UserDataManager.GetLastPlayedMapDayAtIndex(savedDayIndex - 1);

            _dayNumberText.text = (mapDay.DayIndex + 1).ToString(); // Day are 0 indexed
            _currentMoneyText.text = DataHelper.FormatMoney(mapDay.CurrentMoney);
            _currentTotalMoneyText.text = DataHelper.FormatMoney(mapDay.CurrentTotalMoney);
            if (_totalMoneyGoal > 0)
            {
                // A total of 1500 against a goal of 2000 gives 0.75 for the gauge and 75 in the
                // text.
                var percent = (float)mapDay.CurrentTotalMoney / (float)_totalMoneyGoal;

                _gaugeImage.CustomMaterial.SetFloat("_Percent", percent);
                var targetPercentValue = Mathf.FloorToInt(percent * 100f);

                _percentTextField.text = targetPercentValue.ToString();
            }
        }
    }

    public void UpdateOpacity(float approximation)
    {
        // Only the three text fields fade. The gauge, the percent text and the total-days text
        // keep their alpha.
        var opacity = 1.0f;
        if (approximation > 0.32f)
        {
            opacity = Mathf.InverseLerp(0.5f, 0.32f, approximation);
        }

        _dayNumberText.alpha = opacity;
        _currentMoneyText.alpha = opacity;
        _currentTotalMoneyText.alpha = opacity;
    }

    public void RefreshMapConfig()
    {
        SetupMapConfigInfo();
    }
}
