/*
 * Drives a reusable button with an optional left icon, label and right icon. SetButton takes one
 * ButtonUI2Data and applies the click action, sprites, text, layout, grayscale and animation flags
 * in a fixed order. The layout step runs after the icon setters and switches the icon and label
 * objects on or off by ButtonType, so it overrides the visibility those setters chose. Clicks
 * arrive through OnClick, which runs the stored action. Bouncing and blinking are passed on to the
 * CustomButton when one is assigned, and grayscale swaps the images' materials and the label's
 * colour between two shared references.
 */
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonUI2 : MonoBehaviour
{
    #region Define variables

    /// <summary>
    /// Names which of the left icon, label and right icon are shown; each value maps to one
    /// Set...ButtonView method below.
    /// </summary>
    public enum ButtonType
    {
        icon,
        label,
        iconLabel,
        iconLabelIcon,
        labelIcon,
        iconIcon
    }

    [SerializeField] private Image buttonBg;
    [SerializeField] private ColourReference defaultFontColour;
    [SerializeField] private ColourReference grayscaleFontColour;

    [SerializeField] private MaterialReference grayscaleMaterial;
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private Image leftIcon;

    /// <summary>
    /// Wrapper built by SetOnClickAction; null until one is set, or after a single-use action has
    /// run.
    /// </summary>
    private UnityAction onClickAction;

    [SerializeField] private Image rightIcon;
    [SerializeField] private MaterialReference standardUIMaterial;

    [SerializeField] private CustomButton button;

    #endregion

    #region Class Implementation

    /// <summary>
    /// Returns true whenever a wrapper exists, even one built from a null action, because
    /// SetOnClickAction always stores a lambda.
    /// </summary>
    public bool IsOnClickActionSet()
    {
        return onClickAction == null ? false : true;
    }

    public void ResetOnClickAction()
    {
        onClickAction = null;
    }

    public void SetBouncing(bool isBouncing)
    {
        if (button != null) button.SetBouncing(isBouncing);
    }

    public void SetBlinking(bool isBlinking)
    {
        if (button != null) button.SetBlinking(isBlinking);
    }

    public void SetButtonActive(bool setActive)
    {
        gameObject.SetActive(setActive);
    }

    public void OnClick()
    {
        if (onClickAction != null) onClickAction();
    }

    #endregion

    #region SetButton (reuse with param)

    public void SetButton(ButtonUI2Data data)
    {
        SetOnClickAction(data.onClick, data.singleUse);
        SetLeftIcon(data.leftIconSprite);
        SetRightIcon(data.rightIconSprite);
        SetLabel(data.buttonText);
        // Runs after the icon setters so the type decides final visibility: an icon given a sprite
        // is still hidden if the type doesn't include it.
        SetButtonView(data.buttonType);
        SetGrayscale(data.isGrayscale);
        SetBouncing(data.bouncing);
        SetBlinking(data.blinking);
    }

    #endregion

    #region Class Setter functions

    /// <summary>
    /// In single-use mode the wrapper runs the action and then sets onClickAction to null, so a
    /// second OnClick does nothing until a new action is set.
    /// </summary>
    public void SetOnClickAction(UnityAction action, bool singleUse = false)
    {
        onClickAction = () =>
        {
            if (action != null) action();
            if (singleUse) ResetOnClickAction();
        };
    }

    public void SetLeftIcon(Sprite leftIconSprite)
    {
        // A null sprite returns early and leaves the previous sprite and active state as they
        // were; when called through SetButton, SetButtonView settles visibility afterwards.
        if (leftIconSprite == null || leftIcon == null) return;
        leftIcon.sprite = leftIconSprite;
        leftIcon.gameObject.SetActive(leftIcon.sprite != null);
    }

    public void SetRightIcon(Sprite rightIconSprite)
    {
        if (rightIconSprite == null || rightIcon == null) return;
        rightIcon.sprite = rightIconSprite;
        rightIcon.gameObject.SetActive(rightIcon.sprite != null);
    }

    public void SetLabel(string labelText)
    {
        // Null or empty text leaves the current label text unchanged.
        if (string.IsNullOrEmpty(labelText) || label == null) return;
        label.text = labelText;
    }

    public void SetGrayscale(bool isGrayscale)
    {
        SetImageGrayscale(buttonBg, isGrayscale);
        SetImageGrayscale(leftIcon, isGrayscale);
        SetImageGrayscale(rightIcon, isGrayscale);
        SetTextGrayscale(label, isGrayscale);
    }

    private void SetImageGrayscale(Image img, bool isGrayscale)
    {
        // The material references are read only when the image exists, and they must be assigned.
        if (img != null) img.material = isGrayscale ? grayscaleMaterial.Value : standardUIMaterial.Value;
    }

    private void SetTextGrayscale(TextMeshProUGUI text, bool isGrayscale)
    {
        if (text != null) text.color = isGrayscale ? grayscaleFontColour.Value : defaultFontColour.Value;
    }

    private void SetButtonView(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.icon:
                SetIconButtonView();
                break;
            case ButtonType.label:
                SetLabelButtonView();
                break;
            case ButtonType.iconLabel:
                SetIconLabelButtonView();
                break;
            case ButtonType.iconLabelIcon:
                SetIconLabelIconButtonView();
                break;
            case ButtonType.labelIcon:
                SetLabelIconButtonView();
                break;
            case ButtonType.iconIcon:
                SetIconIconButtonView();
                break;
            // An unlisted value leaves the current visibility as it is.
            default:
                break;
        }
    }

    private void SetLeftIconActive(bool setActive)
    {
        if (leftIcon != null) leftIcon.gameObject.SetActive(setActive);
    }

    private void SetRightIconActive(bool setActive)
    {
        if (rightIcon != null) rightIcon.gameObject.SetActive(setActive);
    }

    private void SetLabelActive(bool setActive)
    {
        if (label != null) label.gameObject.SetActive(setActive);
    }

    /// <summary>
    /// Hides all three parts so each view method can switch on just the ones it needs.
    /// </summary>
    private void ClearButton()
    {
        SetLeftIconActive(false);
        SetRightIconActive(false);
        SetLabelActive(false);
    }

    private void SetIconButtonView()
    {
        ClearButton();
        SetLeftIconActive(true);
    }

    private void SetLabelButtonView()
    {
        ClearButton();
        SetLabelActive(true);
    }

    private void SetIconLabelButtonView()
    {
        ClearButton();
        SetLeftIconActive(true);
        SetLabelActive(true);
    }

    private void SetIconLabelIconButtonView()
    {
        ClearButton();
        SetLeftIconActive(true);
        SetLabelActive(true);
        SetRightIconActive(true);
    }

    private void SetLabelIconButtonView()
    {
        ClearButton();
        SetLabelActive(true);
        SetRightIconActive(true);
    }

    private void SetIconIconButtonView()
    {
        ClearButton();
        SetLeftIconActive(true);
        SetRightIconActive(true);
    }

    #endregion
}
