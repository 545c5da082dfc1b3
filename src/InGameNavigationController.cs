using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Handle navigation (and stores current element and browser element) for the whole InGame UI 
/// </summary>
public class InGameNavigationController : MonoBehaviour, IDeselectHandler, IMoveHandler, ISubmitHandler
{
    #region EDITOR

    [SerializeField] private bool _filterSelectableDuringDay;

    #endregion EDITOR

    private IInGameElementSelectable _currentElementSelected;
    private IInGameBrowserElementSelectable _currentBrowserElementSelected;
    
    public event EventHandler<IInGameElementSelectableEventArgs> OnElementSubmitEvent;
    private void RaiseOnElementSubmitEvent(IInGameElementSelectable selectable)
    {
        OnElementSubmitEvent?.Invoke(this,new IInGameElementSelectableEventArgs(selectable));
    }
    
    public event EventHandler<IInGameBrowserElementSelectableEventArgs> OnBrowserElementSubmitEvent;
    private void RaiseOnBrowserElementSubmitEvent(IInGameBrowserElementSelectable selectable)
    {
        OnBrowserElementSubmitEvent?.Invoke(this,new IInGameBrowserElementSelectableEventArgs(selectable));
    }
    
    public event EventHandler<BaseEventData> OnDeselectEvent;
    private void RaiseOnDeselectEvent(BaseEventData eventData)
    {
        OnDeselectEvent?.Invoke(this,eventData);
    }
    
    private List<IInGameElementSelectable> _selectables;
    private ReadOnlyCollection<IInGameElementSelectable> AllSelectables;
    private ReadOnlyCollection<IInGameElementSelectable> DailySelectables;

    private MoveDirection _lastMoveDirection = MoveDirection.None;
    private float _lastMoveTimestamp;
    private float _repeatDelay;
    
    private bool _isAtDay;

    private void Awake()
    {
        RewiredStandaloneInputModule eventSystemInputModule = EventSystem.current.currentInputModule as RewiredStandaloneInputModule;
        _repeatDelay = 1f / eventSystemInputModule.inputActionsPerSecond;
    }

    public void InitializeSelectables(List<IInGameElementSelectable> alwaysSelectables, List<IInGameElementSelectable> nightOnlySelectables)
    {
        _isAtDay = false;
        
        DailySelectables = alwaysSelectables.AsReadOnly();
        
        // Create complete selectables list (including night only elements)
        _selectables = new List<IInGameElementSelectable>();
        _selectables.AddRange(alwaysSelectables);
        _selectables.AddRange(nightOnlySelectables);
        AllSelectables = _selectables.AsReadOnly();
    }

    public void SetAtDay(bool atDay = true)
    {
        _isAtDay = atDay;
    }

    /// <summary>
    /// Method called by IInGameElementSelectable.Select Method when selected element is already selected
    /// i.e When a sub-element is 'confirmed' (either by being submitted or browsed)
    /// </summary>
    public void OnStartEditingElement(IInGameElementSelectable selectableElement)
    {
        // This is the case when selected element was already selected (and sub element was submitted)
        if (_currentElementSelected != selectableElement)
        {
            SetCurrentBrowserElementSelected(null);
            SetCurrentElementSelected(selectableElement);
        }

        // Hide selector and show browser next selectable
        if (_currentElementSelected != null && _currentElementSelected.Browser != null)
        {
            _currentElementSelected.DisplaySelectionVisualizer(false);
            SetCurrentBrowserElementSelected(_currentElementSelected.Browser.FirstSelectable());
        }
    }
    
    public void OnStopEditingElement()
    {
        // Hide browser (no item browsed) and show selector next selectable
        if (_currentElementSelected != null && _currentElementSelected.Browser != null)
        {
            SetCurrentBrowserElementSelected(null);
            _currentElementSelected.DisplaySelectionVisualizer(true);
        }
    }
    
    public void OnBrowsingBrowserItem()
    {
        // Hide section selector and show first selectable from item browser
        if (_currentElementSelected != null && _currentElementSelected.Browser != null && _currentBrowserElementSelected != null)
        {
            IInGameBrowserElementSelectable newSelectable = _currentElementSelected.Browser.PopupSelectable();
            if(newSelectable != null)
            {
                SetCurrentBrowserElementSelected(newSelectable);
                return;
            }
            
            SetCurrentBrowserElementSelected(_currentElementSelected.Browser.BrowsedItemSelectable());
        }
    }

    public void SelectDefaultElement()
    {
        SetCurrentBrowserElementSelected(null);
        SetCurrentElementSelected(GetClosestToTheCenter());
    }

    #region OVERRIDE

    public void OnDeselect(BaseEventData eventData)
    {
        SetCurrentBrowserElementSelected(null);
        SetCurrentElementSelected(null);
        
        RaiseOnDeselectEvent(eventData);
    }

    public void OnMove(AxisEventData eventData)
    {
        // Filter move input (cuz they are already filtered in EventSystem linked to all EventSystems in the scene for unity ui, but Rewired RInputmodule makes it impossible... don't know why)
        if (eventData.moveDir != _lastMoveDirection && Time.unscaledTime - _lastMoveTimestamp < _repeatDelay)
        {
            DebugHelper.Log("(InGameNavigationController) This move (" + eventData.moveDir + ") was ignored because it was too close to last one");
            return;
        }
        
        // Browser selectable or current element selectable
        if (_currentElementSelected != null)
        {
            // In game element select is prioritary
            if (_currentBrowserElementSelected != null)
            {
                IInGameBrowserElementSelectable nextSelectable = _currentElementSelected.Browser.FindBrowserSelectable(_currentBrowserElementSelected, eventData.moveDir);
                if(nextSelectable != null)
                {
                    SetCurrentBrowserElementSelected(nextSelectable);
                }
            }
            else
            { 
                IInGameElementSelectable nextSelectable = FindInGameSelectable(eventData.moveVector);
                if(nextSelectable != null)
                {
                    SetCurrentElementSelected(nextSelectable);
                }
            }
        }

        _lastMoveDirection = eventData.moveDir;
        _lastMoveTimestamp = Time.unscaledTime;
    }
    
    public void OnSubmit(BaseEventData eventData)
    {
        if (_currentElementSelected != null)
        {
            if (_currentBrowserElementSelected != null)
            {
                // Select the BrowsedItem if 'submit' called on browse detail popup (that means BrowsedItem is already selected)
                // Otherwise, keep same browser
                if (_currentBrowserElementSelected is IInGameBrowserDetailPopup)
                {
                    RaiseOnBrowserElementSubmitEvent(_currentElementSelected.Browser.BrowsedItemSelectable());
                }
                else
                {
                    RaiseOnBrowserElementSubmitEvent(_currentBrowserElementSelected);
                }
            }
            else
            {
                RaiseOnElementSubmitEvent(_currentElementSelected);
            }
        }
    }

    #endregion // OVERRIDE

    #region Private

    #region Set

    // Set current element selected
    private void SetCurrentElementSelected(IInGameElementSelectable newSelected)
    {
        if (_currentElementSelected != null)
        {
            _currentElementSelected.DisplaySelectionVisualizer(false);
            _currentElementSelected = null;
        }

        if (newSelected != null)
        {
            _currentElementSelected = newSelected;
            _currentElementSelected.DisplaySelectionVisualizer(true);
        }
    }

    // Set current browser element selected
    private void SetCurrentBrowserElementSelected(IInGameBrowserElementSelectable newSelected)
    {
        if (_currentBrowserElementSelected != null)
        {
            _currentBrowserElementSelected.DisplaySelectionVisualizer(false);
            _currentBrowserElementSelected = null;
        }

        if (newSelected != null)
        {
            _currentBrowserElementSelected = newSelected;
            _currentBrowserElementSelected.DisplaySelectionVisualizer(true);
        }
    }

    #endregion // Set
    
    #region Find

    private IInGameElementSelectable GetClosestToTheCenter()
    {
        return DailySelectables.OrderBy(e => e.Position.sqrMagnitude).FirstOrDefault();
    }
    
    /// <summary>
    /// Find selectable element based on orientation
    /// /!\ Needs every elements to be child of "this" gameObjects
    /// </summary>
    public IInGameElementSelectable FindInGameSelectable(Vector3 dir)
    {
        // Normalized in input already, but just in case
        dir = dir.normalized;
        
        Vector3 localDir = Quaternion.Inverse(transform.rotation) * dir;
        Vector3 pointOnRectEdge = transform.TransformPoint(GetPointOnRectEdge(transform as RectTransform, localDir));
        
        float maxScore = Mathf.NegativeInfinity;
        IInGameElementSelectable bestPick = null;
        
        for (int i = 0; i < (_filterSelectableDuringDay && _isAtDay ? DailySelectables : AllSelectables).Count; ++i)
        {
            IInGameElementSelectable selectable = (_filterSelectableDuringDay && _isAtDay ? DailySelectables : AllSelectables)[i];
            
            // skip current selected element
            if (selectable == _currentElementSelected) {
                continue;
            }
            
            // Find distance in orthogonal view
            Vector3 destDirection = selectable.Position - _currentElementSelected.Position;
            
            // If element found is on dir (of input)
            float angle = Vector3.Dot(dir, destDirection);
            if (angle <= 0) {
                continue;
            }

            float coef = 0.75f;
            float score = angle * coef / (destDirection.sqrMagnitude * (1 - coef));
			
	        if (score > maxScore)
	        {
	            maxScore = score;
	            bestPick = selectable;
			}
        }

        return bestPick;
    }

    private static Vector3 GetPointOnRectEdge(RectTransform rect, Vector2 dir)
    {
        if (rect == null)
        {
            return Vector3.zero;
        }
		if (dir != Vector2.zero)
		{
			dir /= Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
		}
		dir = rect.rect.center + Vector2.Scale(rect.rect.size, dir * 0.5f);
        return dir;
    }

    #endregion // Find

    #endregion // Private
}
