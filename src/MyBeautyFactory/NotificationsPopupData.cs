/*
 * Carries the exit and continue callbacks for the notifications popup.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class NotificationsPopupData
    {
        public UnityAction ExitButtonAction;
        public UnityAction ContinueButtonAction;
    }
}
