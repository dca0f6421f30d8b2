/*
 * A button component that pairs a ToggleUI with an optional label, icon and badge, all filled from
 * one TogglableButtonData record.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MireTra
{
    public class TogglableButtonUI : MonoBehaviour
    {
        [SerializeField] 
        private GameObject badge;
        [SerializeField] 
        private TextMeshProUGUI buttonLabel;
        /// <summary>
        /// This holds the record last passed to SetButton, so other code can read it back from the
        /// button.
        /// </summary>
        public TogglableButtonData data;
        [SerializeField] 
        private Image iconImage;
        [SerializeField] 
        private ToggleUI toggle;

        public void SetButtonActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetButton(TogglableButtonData buttonData, ToggleGroup toggleGroup = null)
        {
            data = buttonData;
            // The toggle is wired first, always as interactable, with the record's callback and
            // force flag and the optional group. ToggleUI ignores a null group, so the toggle
            // keeps any group it already has.
            toggle.SetToggle(buttonData.onToggle, 
                    buttonData.isOn, 
                    toggleGroup, 
                    true, 
                    buttonData.forceValueChangeToggle);

            // The label, badge and icon are applied after the toggle, so the toggle's setup does
            // not depend on them.
            SetButtonLabel(buttonData.buttonLabel);
            SetBadgeActive(buttonData.isBadgeActive);
            SetIcon(buttonData.icon);
        }
        
        /// <summary>
        /// Each optional part is skipped when its serialized reference is unassigned, so a prefab
        /// may leave out the icon, the label or the badge.
        /// </summary>
        public void SetIcon(Sprite iconSprite)
        {
            if (iconImage == null) return;
            iconImage.sprite = iconSprite;
        }

        public void SetButtonLabel(string labelText)
        {
            if(buttonLabel == null) return;
            buttonLabel.text = labelText;
        }

        public void SetBadgeActive(bool setActive)
        {
            if (badge == null)
                return;
            badge.SetActive(setActive);
        }
    }
}
