/*
 * Sends walkers from WalkerPool onto its path according to a per-day configuration, and shows its
 * settings on demand. StartDay copies the chosen day's entry of _dailyEmissionConfigs and
 * schedules the first walker after that day's delay. CheckForWalkerEmission is then called with
 * each timestamp and moves the emitter from WaitingForEmission through Emitting to Empty;
 * StopEmission can set it to Idle instead. Each emission updates a percentage value in the
 * indicator's shader, and ToggleDisplayDetails shows the walker count, a rate gauge and the path
 * trail.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Rewired;

public class WalkerEmitterController : MonoBehaviour, IInGameElementSelectable
{
	public PathController _pathController;
	[SerializeField]
	private PathTrailController _trailController;
	[SerializeField]
	private GameObject _selectionVisualizer;

	private int _currentDayIndex;

	private int _setupMoney;
	private int _setupDebtCapacity;
	private float _setupSpeed;
	private int _emissionIntInterval;
	private int _nextEmissionIntTimeStamp;
	private int _emittedCount;
	private int _nbWalkersToEmit;
	private WalkerEmitterStateEnum _state;

	public int EmittedCount { get { return _emittedCount; } }
	public int NbWalkersToEmit { get { return _nbWalkersToEmit; } }

	public List<DailyEmissionConfig> _dailyEmissionConfigs;
	[SerializeField]
	private GameObject _detailPanel;
	[SerializeField]
	private TextMeshPro _nbWalkerTextField;

	[SerializeField]
	private SpriteRenderer _gaugeSprite;
	[SerializeField]
	private SpriteRenderer _frequencySprite;
	[SerializeField]
	private SpriteRenderer _numberSprite;


	[SerializeField]
	private EmitterTypeEnum _emitterType = EmitterTypeEnum.Unknown;
	[SerializeField]
	private MeshRenderer _emissionPercentIndicatorMeshRenderer;
	private MaterialPropertyBlock _emissionPercentIndicatorMaterialPropertyBlock;

	/// <summary>
	/// Colours and sprites come from the serialized _emitterType. A later SetEmitterType does not
	/// refresh them, while ResetPercentIndicator and ToggleDisplayDetails read the current value.
	/// </summary>
	private void Awake ()
	{
		_emissionPercentIndicatorMaterialPropertyBlock = new MaterialPropertyBlock ();

		_gaugeSprite.color = ScriptableObjectsManager.Settings.GetEmitterTypeFrequencyLineColor (_emitterType);
		_frequencySprite.color = ScriptableObjectsManager.Settings.GetEmitterTypeFrequencyLineColor (_emitterType);
		_numberSprite.sprite = ScriptableObjectsManager.SpriteLibrary.GetEmitterNumberSprite (_emitterType);
		_numberSprite.color = ScriptableObjectsManager.Settings.GetEmitterTypeColor (_emitterType);
	}

	/// <summary>
	/// dayIndex must be a valid index into _dailyEmissionConfigs. Any open detail panel and trail
	/// are hidden first.
	/// </summary>
	public void StartDay (int dayIndex, int timeStamp)
	{
		HideDetailsAndTrailIfAny ();

		_currentDayIndex = dayIndex;
		_emittedCount = 0;
		_nbWalkersToEmit = _dailyEmissionConfigs [_currentDayIndex].NbWalkers;

		_setupMoney = _dailyEmissionConfigs [_currentDayIndex].WalkerMoney;
		_setupDebtCapacity = _dailyEmissionConfigs [_currentDayIndex].WalkerDebtCapacity;
		_setupSpeed = _dailyEmissionConfigs [_currentDayIndex].WalkerSpeed;

		//Here conversion to ms
		_emissionIntInterval = DateTimeHelper.FixedToIntTimeStampConverter(_dailyEmissionConfigs [_currentDayIndex].Interval);
		// The first emission is due Delay after the given timestamp, and later ones follow every
		// Interval.
		_nextEmissionIntTimeStamp = timeStamp + DateTimeHelper.FixedToIntTimeStampConverter(_dailyEmissionConfigs [_currentDayIndex].Delay);

		_state = WalkerEmitterStateEnum.WaitingForEmission;
	}

	public void ResetPercentIndicator()
	{
		_emissionPercentIndicatorMeshRenderer.GetPropertyBlock (_emissionPercentIndicatorMaterialPropertyBlock); //update propertyBlock
		_emissionPercentIndicatorMaterialPropertyBlock.SetFloat ("_Percent", 0); //update value in
		_emissionPercentIndicatorMaterialPropertyBlock.SetColor ("_FilledColor", ScriptableObjectsManager.Settings.GetEmitterTypeColor (_emitterType));
		_emissionPercentIndicatorMeshRenderer.SetPropertyBlock (_emissionPercentIndicatorMaterialPropertyBlock); //set property block
	}


	public void HideDetailsAndTrailIfAny ()
	{
		_detailPanel.SetActive (false);
		_trailController.ForceStopDisplayingTrail ();
		PathTrailMarkerPool.Current.StopUsingAllMarkers ();
	}

	public void StopEmission ()
	{
		_state = WalkerEmitterStateEnum.Idle;
	}

	/// <summary>
	/// At most one walker is emitted per call, so a timestamp that jumps past several intervals
	/// releases walkers one call at a time.
	/// </summary>
	public void CheckForWalkerEmission (int timeStamp)
	{
		if (_state == WalkerEmitterStateEnum.Emitting) {
			if (timeStamp >= _nextEmissionIntTimeStamp) {
				EmitWalker ();
			}
		} else if (_state == WalkerEmitterStateEnum.WaitingForEmission) {
			if (timeStamp >= _nextEmissionIntTimeStamp) {
				_state = WalkerEmitterStateEnum.Emitting;
				EmitWalker ();
			}
		}
	}

	private void EmitWalker ()
	{
		if (_emittedCount < _nbWalkersToEmit) {
			_emittedCount++;

			// The next due time advances from the scheduled time rather than the current one, so
			// late calls catch up instead of drifting.
			_nextEmissionIntTimeStamp += _emissionIntInterval;

			WalkerController nextWalker = WalkerPool.Current.GetNextUseableWalker ();

			// When the pool has no free walker and cannot grow, this emission still counts toward
			// the day's total.
			if (nextWalker != null) {
				nextWalker.Setup (_setupMoney, _setupDebtCapacity, _setupSpeed, _pathController);
				nextWalker.StartWalking ();
			}

			//set property block
			_emissionPercentIndicatorMeshRenderer.GetPropertyBlock (_emissionPercentIndicatorMaterialPropertyBlock); //update propertyBlock
			// Example: 3 of 12 walkers emitted gives 0.25. This branch only runs with a positive
			// total, so it never divides by zero.
			float amount = (float)_emittedCount / _nbWalkersToEmit; //get percentage
			_emissionPercentIndicatorMaterialPropertyBlock.SetFloat ("_Percent", amount); //update value in
			_emissionPercentIndicatorMeshRenderer.SetPropertyBlock (_emissionPercentIndicatorMaterialPropertyBlock); //set property block
		} else {
			// Empty is reached on the first due call after the last walker, not when the last
			// walker is emitted. A day with zero walkers comes here on its first due call.
			_state = WalkerEmitterStateEnum.Empty;
		}
	}

	public bool IsEmpty { get { return _state == WalkerEmitterStateEnum.Empty; } }

	public void SetEmitterType (EmitterTypeEnum emitterType)
	{
		_emitterType = emitterType;
	}


	/// <summary>
	/// When the panel is hidden, this fills in the count and a gauge built from the rate 1 /
	/// Interval, then shows the panel. For example, an Interval of 0.5 gives 2, which DataHelper
	/// maps and Clamp01 limits to 0..1. When the panel is already shown, only the trail restarts.
	/// </summary>
	public void ToggleDisplayDetails (int dayIndex)
	{
		if (!_detailPanel.activeInHierarchy) {

			_nbWalkerTextField.text = _dailyEmissionConfigs [dayIndex].NbWalkers.ToString ();

			var normalizedScaleXForGauge = Mathf.Clamp01(DataHelper.WalkerRateToPerSecGaugeValue(1f / _dailyEmissionConfigs [dayIndex].Interval));
			_gaugeSprite.transform.localScale = new Vector3 (normalizedScaleXForGauge, 1, 1);

			_detailPanel.SetActive (true);
			//view path
			_trailController.StartDisplayingTrail (ScriptableObjectsManager.Settings.GetEmitterTypeColor (_emitterType), _dailyEmissionConfigs [dayIndex].Interval);

		} else {
			_trailController.StartDisplayingTrail (ScriptableObjectsManager.Settings.GetEmitterTypeColor (_emitterType), _dailyEmissionConfigs [dayIndex].Interval);
		}
	}

	public void DisplaySelectionVisualizer(bool selected = true)
	{
		if (selected)
		{
			// Only joystick and keyboard users see the visualizer, but hiding it applies whatever
			// the controller.
			if (InputControlsHelper.GetControllerType() == ControllerType.Joystick || InputControlsHelper.GetControllerType() == ControllerType.Keyboard)
			{
				_selectionVisualizer.SetActive (true);
			}
		} else
		{
			_selectionVisualizer.SetActive(false);
		}
	}

	public InGameElementSelectableType ElementSelectableType { get { return InGameElementSelectableType.WalkerEmitter; } }
	public IInGameSelectableBrowser Browser { get { return null; } }
	public Vector2 Position { get { return _selectionVisualizer.transform.parent.position; } }
}
