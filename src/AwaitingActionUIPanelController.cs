/*
 * Fills a panel for a pending action with its cost and an icon, then fades it in over 0.4 seconds.
 * Hide stops the fade and deactivates the panel. Buy and Exchange show the shop-type icon, while
 * Upgrade shows the upgrade action icon. For those three types, exactly one of the two images is
 * active after Display.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AwaitingActionUIPanelController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _costTextField;

    [SerializeField]
    private Image _shopTypeImage;

    [SerializeField]
    private Image _actionTypeImage;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    [SerializeField]
    private Image _delayImage;

    public void Display(IAwaitingAction awaitingAction)
    {
        // The cost is shown with a leading minus sign, so a cost that DataHelper formats as 150
        // reads -150.
        _costTextField.text = "-" + DataHelper.FormatMoney(awaitingAction.Cost);

        switch(awaitingAction.ActionType)
        {
            case AwaitingActionTypeEnum.Buy:
                _actionTypeImage.gameObject.SetActive(false);
                _shopTypeImage.sprite = ScriptableObjectsManager.SpriteLibrary.GetShopIcon(awaitingAction.ShopType);
                _shopTypeImage.gameObject.SetActive(true);
                break;
            case AwaitingActionTypeEnum.Upgrade:
                _actionTypeImage.gameObject.SetActive(true); 
                _actionTypeImage.sprite = ScriptableObjectsManager.SpriteLibrary.Shop_UpgradeIcon;
                _shopTypeImage.gameObject.SetActive(false);
                break;
            case AwaitingActionTypeEnum.Exchange:
                _actionTypeImage.gameObject.SetActive(false);
                _shopTypeImage.sprite = ScriptableObjectsManager.SpriteLibrary.GetShopIcon(awaitingAction.ShopType);
                _shopTypeImage.gameObject.SetActive(true);
                break;
        }
        // Killing any running fade before resetting alpha to 0 lets Display be called again
        // mid-fade without two tweens driving the alpha at once.
        DOTween.Kill(this._canvasGroup);
        this._canvasGroup.alpha = 0f;

        this.gameObject.SetActive(true);

        this._canvasGroup.DOFade(1f, 0.4f);

    }

    public void Hide()
    {
        DOTween.Kill(this._canvasGroup);

        this.gameObject.SetActive(false);
    }
}
