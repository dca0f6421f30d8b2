// Stand-in for TheNextFlow MobileNativePopups (native alert dialogs plugin): no device screen here, so the dialog is only logged.
using System;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        /// <summary>
        /// A three-button alert. Nobody is there to press a button, so the dialog is logged and
        /// stays unanswered: none of the actions runs.
        /// </summary>
        public static void OpenAlertDialog(string title, string message, string accept, string neutral, string decline,
            Action acceptAction, Action neutralAction, Action declineAction)
        {
            Debug.Log("Native alert dialog: " + title + " - " + message + " [" + accept + "] [" + neutral + "] [" + decline + "]");
        }
    }
}
