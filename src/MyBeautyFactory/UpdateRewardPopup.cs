using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    /// <summary>
    /// View of the update reward popup: a title, an info text and a close button.
    /// </summary>
    public class UpdateRewardPopup : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI title;
        [SerializeField]
        private TextMeshProUGUI info;
        [SerializeField]
        private ButtonUI closeButton;

        public void SetTitleText(string text)
        {
            title.text = text ?? string.Empty;
        }

        public void SetInfoText(string text)
        {
            info.text = text ?? string.Empty;
        }

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick);
        }
    }
}
