/*
 * Same show, hide, react and selection behaviour as the browser action button, but the action type
 * is fixed to BuyShop. A second text field shows a free-shop count.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BrowserBuyShopButtonUIController : MonoBehaviour, IInGameBrowserActionButton, IInGameBrowserElementSelectable
{
    [SerializeField]
    private TextMeshPro _textField;

    [SerializeField]
    private TextMeshPro _freeShopTextField;

    [SerializeField]
    private GameObject _selectionVisualizer;

    public void Display(string buttonText, int nbFreeShop = 0)
    {
        KillAndResetAnyAnimation();
        this._textField.text = buttonText;

        // A count above one follows the localized free word, for example 3 gives the word, two
        // spaces and "(3)". Exactly one shows the word alone, and zero or negative clears the
        // field.
        if(nbFreeShop > 1)
        {
            _freeShopTextField.text = string.Format("{1}  ({0})", nbFreeShop, I2.Loc.ScriptLocalization.general.free);
        }
        else if (nbFreeShop > 0)
        {
            _freeShopTextField.text = I2.Loc.ScriptLocalization.general.free;
        }
        else
        {
            _freeShopTextField.text = "";
        }

        this.transform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        KillAndResetAnyAnimation();
        this.transform.gameObject.SetActive(false);
    }

    public void React(bool positively = true)
    {
        if (this.transform.gameObject.activeInHierarchy && !positively)
        {
            KillAndResetAnyAnimation();
            // Only the main text pulses; the free-shop text keeps its colour.
            this._textField.DOColor(Color.grey, 0.3f).SetLoops(4, LoopType.Yoyo);
        }
    }

    private void KillAndResetAnyAnimation()
    {
        DOTween.Kill(this._textField);
        this._textField.color = Color.white;
    }

    public InGameBrowserActionTypeEnum ActionType
    {
        get
        {
            return InGameBrowserActionTypeEnum.BuyShop;
        }
    }

    public void DisplaySelectionVisualizer(bool selected = true)
    {
        if (selected)
        {
            // Selecting with a mouse or any other controller type leaves the visualizer unchanged.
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
