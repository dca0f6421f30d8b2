/*
 * Shows a quest task's icon in one of two image slots, one for a facility and one for a product,
 * or hides the whole icon. Each setter first clears both images, so at most one is visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class QuestTaskIconController : MonoBehaviour
    {
        /// <summary>
        /// Several names alias the three base values: sprite, CharacterAvatar and
        /// UniqueCharacterTask equal product, and none, ProgressionIcon and NormalPatientTask equal
        /// invisible, so they take those switch cases.
        /// </summary>
        public enum IconType
        {
            invisible,
            facility,
            product,
            sprite = product,
            none = invisible,
            CharacterAvatar = product,
            ProgressionIcon = invisible,
            UniqueCharacterTask = product,
            NormalPatientTask = invisible
        };

        [SerializeField] private Image facilityIcon;

        [SerializeField] private Image itemIcon;

        [SerializeField] private GameObject itemSlot;

        public void SetTaskIconActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetTaskIcon(Sprite iconSprite, IconType iconType)
        {
            switch (iconType)
            {
                case IconType.invisible:
                    // Only this case touches the controller's own active state; the image cases
                    // leave it as it was, so callers switch it on separately.
                    SetTaskIconActive(false);
                    break;
                case IconType.facility:
                    SetFacilityIcon(iconSprite);
                    break;
                case IconType.product:
                    SetItemIcon(iconSprite);
                    break;
                // Reached only by a cast to a value outside the enum.
                default:
                    break;
            }
        }

        private void SetItemIcon(Sprite itemIconSprite)
        {
            ClearPanel();
            itemIcon.sprite = itemIconSprite;
            itemIcon.gameObject.SetActive(true);
        }

        private void SetFacilityIcon(Sprite facilityIconSprite)
        {
            ClearPanel();
            facilityIcon.sprite = facilityIconSprite;
            facilityIcon.gameObject.SetActive(true);
        }

        private void ClearPanel()
        {
            itemIcon.gameObject.SetActive(false);
            facilityIcon.gameObject.SetActive(false);
        }
    }
}
