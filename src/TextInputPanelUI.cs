/*
 * Wraps a TMP input field and an apply button. SetupTextInputPanel captures the given data in
 * three callbacks. The public OnValueChanged, OnSelect and OnEndEdit handlers forward to those
 * callbacks and do nothing before setup. Each edit re-runs the validator and points the apply
 * button at the valid or the invalid confirm action. Ending an edit runs the matching action
 * directly.
 */
using System;
using Crosstales.BWF.Manager;
using I2.Loc;
using TMPro;
using UnityEngine;

public class TextInputPanelUI : MonoBehaviour
{
    [SerializeField]
    private TMP_InputField textInputField;
    [SerializeField]
    private ButtonUI       applyButton;
    [SerializeField]
    private Localize       placeHolderText;
    [SerializeField]
    private bool           enableBadWordsFilter;
    [SerializeField]
    [TermsPopup]
    private string         placeHolderKey;

    private UnityEngine.Events.UnityAction<string> OnValueChangedAction;
    private UnityEngine.Events.UnityAction<string> OnSelectAction;
    private UnityEngine.Events.UnityAction<string> OnEndEditAction;

    public void SetupTextInputPanel(TextInputPanelData textInputPanelData)
    {
        this.OnValueChangedAction = (string strInput) =>
        {
            if (textInputPanelData.textInputValidator(strInput))
            {
                applyButton.SetOnClickAction(textInputPanelData.onValidTextInputConfirmAction);
            }
            else
            {
                applyButton.SetOnClickAction(textInputPanelData.onInvalidTextInputConfirmAction);
            }
        };
        
        this.OnSelectAction = (string strInput) =>
        {
            textInputField.Select();
            // The on-screen keyboard opens with empty initial text, whatever the field holds.
            TouchScreenKeyboard.Open(String.Empty);
        };
        
        this.OnEndEditAction = (string strInput) =>
        {
            if (textInputPanelData.textInputValidator(strInput))
            {
                textInputPanelData.onValidTextInputConfirmAction?.Invoke();
            }
            else
            {
                textInputPanelData.onInvalidTextInputConfirmAction?.Invoke();
            }
        };
        
        // Until the first value change, the button runs the invalid action, so an untouched field
        // confirms as invalid.
        applyButton.SetOnClickAction(textInputPanelData.onInvalidTextInputConfirmAction);
    }

    public void SetActive(bool setActive)
    {
        textInputField.gameObject.SetActive(setActive);
        applyButton.SetButtonActive(setActive);
    }

    public void OnValueChanged(string text)
    {
        OnValueChangedAction?.Invoke(text);
        
        // The bad-words filter runs after the validator callback, so validation sees the text
        // before it is filtered.
        if (enableBadWordsFilter)
        {
            textInputField.text = BWFManager.ReplaceAll(textInputField.text);
        }
    }

    public void OnSelect(string text)
    {
        OnSelectAction?.Invoke(text);
    }

    public void OnEndEdit(string text)
    {
        OnEndEditAction?.Invoke(text);
    }

    private void OnEnable()
    {
        // Each enable starts from an empty field. The placeholder term is reapplied only when a
        // Localize reference is assigned.
        textInputField.text = String.Empty;
        if(placeHolderText == null) return;
        placeHolderText.SetTerm(placeHolderKey);
    }

    public string GetText()
    {
        return textInputField.text;
    }

    /// <summary>
    /// This returns the value of the assignment, which is the text passed in.
    /// </summary>
    public string SetText(string text)
    {
        return textInputField.text = text;
    }

    /// <summary>
    /// This takes the same focus and keyboard steps as the select callback, but works without
    /// setup.
    /// </summary>
    public void SetSelected()
    {
        textInputField.Select();
        TouchScreenKeyboard.Open(String.Empty);
    }
}
