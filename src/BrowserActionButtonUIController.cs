/*
 * A world-space text button for the in-game browser whose action type is fixed in the inspector.
 * Display and Hide reset any running colour animation before changing the text or visibility.
 * React(false) on an active button pulses the text to grey and back. The selection visualizer
 * appears only under joystick or keyboard control.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BrowserActionButtonUIController : MonoBehaviour, IInGameBrowserActionButton, IInGameBrowserElementSelectable
{
    [SerializeField]
    private TextMeshPro _textField;

    [SerializeField]
    private InGameBrowserActionTypeEnum _actionType;

    [SerializeField]
    private GameObject _selectionVisualizer;

    public void Display(string buttonText)
    {
        KillAndResetAnyAnimation();
        this._textField.text = buttonText;
        this.transform.gameObject.SetActive(true);
    }

        public void Hide()
        {
            KillAndResetAnyAnimation();
            this.transform.gameObject.SetActive(false);
        }

        public void React(bool positively = true)
        {
            if(this.transform.gameObject.activeInHierarchy && !positively)
            {
                KillAndResetAnyAnimation();
                // Four yoyo loops of 0.3 seconds go white to grey and back twice, ending white
                // after 1.2 seconds.
                this._textField.DOColor(Color.grey, 0.3f).SetLoops(4,LoopType.Yoyo);
            }
        }

    private void KillAndResetAnyAnimation()
        {
            DOTween.Kill(this._textField);
            // Resetting to white means a killed pulse never leaves the text grey.
            this._textField.color = Color.white;
        }

    public InGameBrowserActionTypeEnum ActionType
        {
            get
            {
                return _actionType;
            }
        }

    public void DisplaySelectionVisualizer(bool selected = true)
    {
        // With any other controller type, selected=true does nothing and leaves the visualizer as
        // it was.
        if (selected)
        {
            if (InputControlsHelper.GetControllerType() == Rewired.ControllerType.Joystick || InputControlsHelper.GetControllerType() == Rewired.ControllerType.Keyboard)
            {
                this._selectionVisualizer.SetActive(true);
                return;
            }
        }
        else
        {
            this._selectionVisualizer.SetActive(false);
        }
    }
}
