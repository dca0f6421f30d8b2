/*
 * Opens a popup holding one shop card built from given item data and placed at a given position.
 * SetMostPopularOfferPopup replaces any earlier card and opens the panel through UIManager. It
 * then spawns a ShopItemPanelController from the prefab, initializes it with the data and binds
 * the background button to the supplied callback.
 */
using I2.Loc;
using ScriptableObjectArchitecture;
using UnityEngine;

namespace MyBeautyFactory
{
    public class MostPopularOfferPopupUI : MonoBehaviour
    {
        #region Public Interface
        public void SetMostPopularOfferPopupActive(bool setActive)
        {
            if (setActive)
            {
                UIManager.onShowPanel.Invoke(UiPanel.MostPopularOfferPopup);
            }
            else
            {
                UIManager.onClosePanel.Invoke(UiPanel.MostPopularOfferPopup);
            }
        }

        public void SetMostPopularOfferPopup(ShopItemData itemData, Vector3 itemPosition, UnityEngine.Events.UnityAction onBackgroundClick)
        {
            // Only one card lives under the popup; a repeated call destroys the previous card
            // before creating the next.
            if (itemPanel != null)
            {
                Destroy(itemPanel.gameObject);
            }

            SetMostPopularOfferPopupActive(true);
            // The new card is parented to this popup's transform.
            itemPanel = Instantiate(itemPanelPrefab, transform);
            itemPanel.Initialize(itemData);
            // The position is set in world space after parenting, so the card sits at itemPosition
            // whatever the parent's layout.
            itemPanel.transform.position = itemPosition;
            backgroundButton.SetButton(onBackgroundClick);
        }
        #endregion

        #region Data Members
        [SerializeField] private ButtonUI backgroundButton = null;
        private ShopItemPanelController itemPanel = null;
        [SerializeField] private ShopItemPanelController itemPanelPrefab = null;
        #endregion
    }
}
