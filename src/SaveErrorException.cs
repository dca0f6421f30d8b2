/*
 * Constructing this exception, whether or not it is thrown, logs its message and opens a critical
 * popup whose callback runs ReloadDelayed to reload the stored save.
 */
using Hospital;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class SaveErrorException : System.Exception
{
    internal SaveErrorException(string message) : base(message)
    {
        Debug.LogError(message);
        UIController.ShowCriticalProblemPopup(message, () => Timing.RunCoroutine(ReloadDelayed()));
    }

    private IEnumerator<float> ReloadDelayed()
    {
        // Waits one second, then closes open panels, shows the loading popup and reloads the game.
        yield return Timing.WaitForSeconds(1);
        // The panels open before the error go before the stored save is put on the map.
        foreach (UIComponent panel in UIManager.getStack().ToArray())
        {
            UIManager.onClosePanel(panel.panelType);
        }
        GameObject loadingPopupObject = UIManager.onGetPanelReference(UiPanel.LoadingPopup);
        LoadingPopUpController loadingPopup = loadingPopupObject.GetComponent<LoadingPopUpController>();
        loadingPopup.Open(0, 100, 6, "Loading Hospital...");
        UIManager.onShowPanel(UiPanel.LoadingPopup);
        SaveDynamoConnector.Instance.LoadGame(false);
    }
}
