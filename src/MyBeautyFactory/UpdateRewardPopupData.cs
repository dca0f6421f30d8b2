using UnityEngine.Events;

namespace MyBeautyFactory
{
    /// <summary>
    /// What the update reward popup shows: its texts and the close action.
    /// </summary>
    public class UpdateRewardPopupData
    {
        public string titleText = string.Empty;
        public string infoText = string.Empty;
        public UnityAction onClose = null;
    }
}
