/*
 * Inspector-wired view for one shop category tile with a badge, an icon, a label and a button. The
 * setters change only these parts, and the separate show and hide setters let strategies clear a
 * tile before filling it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using SmartUI;

namespace MyBeautyFactory
{
    public class ShopCategoryPanelUI : MonoBehaviour
    {
        [SerializeField] GameObject categoryBadge = null;
        [SerializeField] Image categoryIcon = null;
        [SerializeField] TextMeshProUGUI categoryLabel = null;
        [SerializeField] ButtonUI panelButton = null;

        public void SetCategoryBadgeActive(bool setActive)
        {
            // categoryBadge is already a GameObject, so .gameObject returns the same object.
            categoryBadge.gameObject.SetActive(setActive);
        }

        public void SetPanelButton(UnityAction onClick)
        {
            panelButton.SetButton(onClick);
        }

        public void SetCategoryLabelActive(bool setActive)
        {
            categoryLabel.gameObject.SetActive(setActive);
        }

        public void SetCategoryLabel(string label)
        {
            categoryLabel.text = label;
        }

        public void SetCategoryIconActive(bool setActive)
        {
            categoryIcon.gameObject.SetActive(setActive);
        }

        public void SetCategoryIcon(Sprite icon)
        {
            categoryIcon.sprite = icon;
        }
    }
}
