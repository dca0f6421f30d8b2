/*
 * Configures a reusable UI button made of a click action, a label, a currency icon and a main
 * icon. SetButton sets the click action first, then the label and the two icons, and finally shows
 * or hides the whole object. Each optional visual hides itself when it is given no content, and
 * any unassigned optional reference is skipped. A click reaches the stored action through OnClick,
 * which then hides the shared tooltip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonUI : MonoBehaviour
{
    //Button with currency + label + icon
    [SerializeField] private GameObject buttonBadge;
    [SerializeField] private TextMeshProUGUI buttonLabel;
    [SerializeField] private Image currencyIcon;
    [SerializeField] private Image buttonIcon;
    [SerializeField] private CustomButton button;

    /// <summary>
    /// Holds the wrapper built by SetOnClickAction, never the caller's action itself. It is null
    /// until an action is set, and again after a single-use click.
    /// </summary>
    UnityAction onClickAction;

    public void SetButtonActive(bool setActive)
    {
        gameObject.SetActive(setActive);
    }

    public void SetButtonBadgeActive(bool setActive)

    {
        if (buttonBadge == null)
        {
            return;
        }

        buttonBadge.SetActive(setActive);
    }


    public void SetButton(
        UnityAction action,
        string buttonText = null,
        Sprite currencyImage = null,
        Sprite buttonIconSprite = null,
        bool isButtonActive = true,
        bool isSingleUse = false)
    {
        SetOnClickAction(action, isSingleUse);
        SetButtonLabel(buttonText);
        SetCurrency(currencyImage);
        SetButtonIcon(buttonIconSprite);
        SetButtonActive(isButtonActive);
    }

    public void SetButtonInteractable(bool isInteractable)
    {
        button.SetInteractable(isInteractable);
    }

    public void SetBouncing(bool isBouncing)
    {
        button.SetBouncing(isBouncing);
    }

    public void SetBlinking(bool isBlinking)
    {
        button.SetBlinking(isBlinking);
    }

    public void SetButtonLabel(string buttonText)
    {
        if (buttonLabel == null)
        {
            return;
        }
        buttonLabel.text = buttonText;
        // A null or empty text hides the label object, so calling SetButton with no text gives a
        // button with no label.
        buttonLabel.gameObject.SetActive(!string.IsNullOrEmpty(buttonText));
    }

    void SetCurrency(Sprite currencyImage)
    {
        if (currencyIcon == null)
        {
            return;
        }
        currencyIcon.sprite = currencyImage;
        currencyIcon.gameObject.SetActive(currencyImage != null);
    }

    public void SetButtonIcon(Sprite iconSprite)
    {
        if (buttonIcon == null)
        {
            return;
        }
        buttonIcon.sprite = iconSprite;
        buttonIcon.gameObject.SetActive(iconSprite != null);
    }

    public void SetOnClickAction(UnityAction action, bool singleUse = false)
    {
        // The wrapper is stored even when action is null, so OnClick still hides the tooltip. For
        // single use, the wrapper clears the field after the action runs; if the action throws,
        // the field is not cleared.
        onClickAction = delegate
        {
            if (action != null)
            {
                action();
            }

            if (singleUse)
            {
                onClickAction = null;
            }
        };
    }

    public void OnClick()
    {
        if (onClickAction != null)
        {
            onClickAction();
            MyBeautyFactory.ToolTipController.Instance.HideToolTip();
        }
    }
}
