/*
 * Clears every click listener on a button, then lets a ButtonClickSound on the same object, if
 * there is one, reassign its sound.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ButtonExtensionMethods
{
    public static void RemoveAllListeners(this Button button)
    {
        button.onClick.RemoveAllListeners();
        ButtonClickSound component = button.gameObject.GetComponent<ButtonClickSound>();
        if (component != null)
        {
            component.ReassignSound();
        }
    }
}
