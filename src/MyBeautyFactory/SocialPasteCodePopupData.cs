/*
 * Close handler and input settings passed into the friend-code popup.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class SocialPasteCodePopupData
    {
        public UnityAction onExitButtonPress;
        public TextInputPanelData textInputPanelData;
    }
}
