/*
 * MonoBehaviour for one queue slot. It exposes toggles for the empty text, facility icon and item
 * image, plus sprite setters used by the queue views.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ProductionQueueUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject emptyText = null;

        [SerializeField]
        private Image serviceFacilityIcon = null;
        [SerializeField]
        private Image itemImage = null;

        public void SetEmptyTextActive(bool active)
        {
            emptyText.SetActive(active);
        }

        public void SetServiceFacilityIconActive(bool active)
        {
            serviceFacilityIcon.gameObject.SetActive(active);
        }

        public void SetItemImageActive(bool active)
        {
            itemImage.gameObject.SetActive(active);
        }

        /// <summary>
        /// Does nothing if the sprite is null or no Image is assigned, leaving the previous sprite
        /// in place.
        /// </summary>
        public void SetItemImage(Sprite itemImage)
        {
            if (this.itemImage != null && itemImage != null)
            {
                this.itemImage.sprite = itemImage;
            }
        }

        public void SetServiceFacilityIcon(Sprite iconImage)
        {
            serviceFacilityIcon.sprite = iconImage;
        }
    }
}
