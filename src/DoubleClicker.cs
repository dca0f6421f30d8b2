
/*
 * Treats a repeat click on the same GameObject as a double click only while the last shown message
 * has not ended, and shows one of the two notifications either way.
 */
using UnityEngine;

public static class DoubleClicker
{
    /// <summary>
    /// Shared by all callers and not cleared after a double click, so a further quick click also
    /// counts as one.
    /// </summary>
    private static GameObject previousGameobject;

    public static bool DoubleClick(GameObject source, string notificationOneClick, string notificatioDoubleClick)
    {
        if (previousGameobject != source)
        {
            previousGameobject = source;
            MessageController.instance.ShowMessage(notificationOneClick);
            return false;
        }
        else
        {

            if (!MessageController.instance.lastMessage.isEnded())
            {
                // we have double clicm event -> interrupt sequence
                MessageController.instance.ShowMessage(notificatioDoubleClick);
                return true;
            }
            else
            {
                // too old message -> treat as first click
                MessageController.instance.ShowMessage(notificationOneClick);
                return false;

            }
        }
    }
}
