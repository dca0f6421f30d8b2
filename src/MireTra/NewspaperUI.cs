/*
 * Setter methods for the newspaper panel's widgets, called by the view strategies. The cover is
 * loaded asynchronously from a resource path; the loaded object is kept and its Image sprite is
 * copied onto the cover. While enabled, the component listens to UIComponent.OnClosed. When the
 * newspaper panel closes, it clears the cover sprite, hands the loaded object back to
 * ResourceManager and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using I2.Loc;
using SmartUI;

namespace MireTra
{
    public class NewspaperUI : MonoBehaviour
    {
        [SerializeField] Image coverImage;
        [SerializeField] Localize magazineTitle;
        [SerializeField] Localize magazineSubtitle;
        [SerializeField] GameObject layout1;
        [SerializeField] GameObject layout2;
        [SerializeField] TextMeshProUGUI spaName1;
        [SerializeField] TextMeshProUGUI spaName2;
        [SerializeField] ButtonUI closeButton;

        /// <summary>
        /// Holds the object from the latest cover load so it can be released when the panel closes.
        /// A second load before closing replaces this reference.
        /// </summary>
        GameObject tmpResourceBackground;


        public void SetCoverImage(string resourcePath)
        {
            // The sprite is assigned inside the callback, so the cover may still show the previous
            // sprite right after this method returns.
            ResourceManager.Instance.GetInstantiatedGameObjectFromResourcesAsync(resourcePath, (gameObject) => 
            {
                tmpResourceBackground = gameObject;
                coverImage.sprite = gameObject.GetComponent<Image>().sprite;
            });

        }

        public void SetMagazineTitle(string title)
        {
            magazineTitle.SetTerm(title);
        }

        public void SetMagazineSubtitle(string title)
        {
            magazineSubtitle.SetTerm(title);
        }

        public void SetSpaName1(string name)
        {
            spaName1.text = name;
        }

        public void SetSpaName2(string name)
        {
            spaName2.text = name;
        }

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick);
        }

        private void OnEnable()
        {
            UIComponent.OnClosed += UIComponent_OnClosed;
        }

        private void OnDisable()
        {
            // Removing a handler that is not subscribed does nothing for a C# event. This makes
            // the repeated removals here, in OnDestroy and in the close handler harmless.
            UIComponent.OnClosed -= UIComponent_OnClosed;
        }

        private void OnDestroy()
        {
            UIComponent.OnClosed -= UIComponent_OnClosed;
        }

        private void UIComponent_OnClosed(UiPanel uiPanelType)
        {
            // Close events for any other panel are ignored.
            if (uiPanelType == UiPanel.Newspaper)
            {
                
                coverImage.sprite = null;
                ResourceManager.Instance.UnassignResource(ResourceManager.AssetToUnload.UI_TEXTURE, tmpResourceBackground);
                UIComponent.OnClosed -= UIComponent_OnClosed;
            }
        }

        public void SetCoverImageActive(bool setActive)
        {
            coverImage.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Toggles this component's own GameObject, which hides or shows the whole magazine.
        /// </summary>
        public void SetMagazineActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetMagazineTitleActive(bool setActive)
        {
            magazineTitle.gameObject.SetActive(setActive);
        }

        public void SetMagazineSubtitleActive(bool setActive)
        {
            magazineSubtitle.gameObject.SetActive(setActive);
        }

        public void SetLayout1Active(bool setActive)
        {
            layout1.gameObject.SetActive(setActive);
        }

        public void SetLayout2Active(bool setActive)
        {
            layout2.gameObject.SetActive(setActive);
        }


        public void SetCloseButtonActive(bool setActive)
        {
            closeButton.SetButtonActive(setActive);
        }
    }
}
