/*
 * Pressing the mouse on this object shows a localized coming-soon message, unless
 * VisitingController reports a visit.
 */
using I2.Loc;
using Hospital;
using UnityEngine;

public class ComingSoonObject : MonoBehaviour
{
    private const string COMING_SOON = "COMING_SOON_INFO";

    protected void OnMouseDown()
    {
        if (!VisitingController.Instance.IsVisiting)
        {
            MessageController.instance.ShowMessage(ScriptLocalization.Get(COMING_SOON));
        }
    }
}
