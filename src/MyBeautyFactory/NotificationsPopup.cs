/*
 * Wraps a notifications popup's talk-button panel and staff speech bubble. Callers switch the
 * panel through a coroutine that hides it for one frame before applying the requested state. They
 * move the bubble by setting its pivot and vertical offset, and they fetch both child components
 * through getters.
 */
using System.Collections;
using UnityEngine;

namespace MyBeautyFactory
{
    public class NotificationsPopup : MonoBehaviour
    {
        [SerializeField] private TalkButtonsPanelManager talkButtonsPanelManager;
        [SerializeField] private StaffSpeechBubbleController staffSpeechBubble;
        [SerializeField] private RectTransform staffSpeechBubbleRect;

        public void SetTalkButtonsPanelActive(bool setActive)
        {
            // StartCoroutine needs this object to be active, and the requested state takes effect
            // a frame later, not when this call returns.
            StartCoroutine(SetTalkButtonActiveDelayed(setActive));
        }

        private IEnumerator SetTalkButtonActiveDelayed(bool setActive)
        {
            // Turning the panel off and waiting one frame means a request for true always takes
            // the object through a disable and an enable, even if it was already active.
            talkButtonsPanelManager.gameObject.SetActive(false);
            yield return null;
            talkButtonsPanelManager.gameObject.SetActive(setActive);
        }

        public void SetStaffSpeechBubblePivot(Vector2 pivotPosition, float Yposition)
        {
            staffSpeechBubbleRect.pivot = pivotPosition;
            var localPosition = staffSpeechBubbleRect.localPosition;
            // Only local y is replaced; x and z keep their current values.
            staffSpeechBubbleRect.localPosition = new Vector3(localPosition.x, Yposition, localPosition.z);
        }

        public TalkButtonsPanelManager GetTalkButtonsPanelManager()
        {
            return talkButtonsPanelManager;
        }

        public StaffSpeechBubbleController GetStaffSpeechBubble()
        {
            return staffSpeechBubble;
        }
    }
}
