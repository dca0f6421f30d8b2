/*
 * Callbacks and validator for a text input panel. By default the validator accepts every string
 * and logs an error on each call.
 */
using System;
using UnityEngine.Events;

public class TextInputPanelData
{
    public UnityAction onInvalidTextInputConfirmAction;
    public UnityAction onValidTextInputConfirmAction;

    public Predicate<string> textInputValidator = (strInput) =>
    {
        UnityEngine.Debug.LogError("No custom predicator has been setup which is not always bad!");
        return true;
    };
}
