/*
 * Turns an image into a raycast blocker and watches it, hiding it and throwing when it stays
 * blocking after the delta controller reports no active message.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeltaFade : MonoBehaviour
{
    [SerializeField] private Image img;

    private float checkInterval = 3f;

    public void Show()
    {
        img.raycastTarget = true;

        // Cancelling first stops repeated Show calls from queuing duplicate checks.
        CancelInvoke("Check");
        Invoke("Check", checkInterval);
    }

    private void Check()
    {
        if (img.raycastTarget && !AnalyticsController.instance.deltaController.IsMessageActive())
        {
            Hide();
            throw new System.TimeoutException("Delta fade has been shown when no message is active.");
        }
        else
        {
            CancelInvoke("Check");
            Invoke("Check", checkInterval);
        }
    }

    public void Hide()
    {
        img.raycastTarget = false;
        CancelInvoke("Check");
    }
}
