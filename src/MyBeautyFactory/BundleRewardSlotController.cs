/*
 * Draws one reward slot of a bundle card from a BundleRewardSlotData: the large icon, the amount
 * text and an optional small icon. Its SetRect places the slot inside its parent, which
 * IAPBundleCardUI does for each layout.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory {
    public class BundleRewardSlotController : MonoBehaviour {
        [SerializeField]
        private TextMeshProUGUI amountText;

        [SerializeField]
        private RectTransform rect;

        [SerializeField]
        private Image rewardIcon;

        [SerializeField]
        private Image rewardIconSmall;

        public void SetActive(bool setActive) {
            gameObject.SetActive(setActive);
        }

        public void SetBundleRewardSlot(BundleRewardSlotData data) {
            SetRewardIcon(data.rewardIconSprite);
            SetAmount(data.amount, data.rewardIconSmallSprite, data.isXVisible);
        }

        private void SetRewardIconSmallActive(bool setActive) {
            rewardIconSmall.gameObject.SetActive(setActive);
        }

        private void SetRewardIcon(Sprite rewardIconSprite) {
            rewardIcon.sprite = rewardIconSprite;
        }

        private void SetAmount(int amount, Sprite rewardIconSmallSprite, bool xVisible) {
            // With isXVisible the amount gets an "x" prefix, so 5 shows as "x5"; without it, as
            // "5".
            amountText.text = string.Format(xVisible ? "x{0}" : "{0}", amount);
            // A null small sprite hides the small icon, and a non-null one shows it.
            SetRewardIconSmallActive(rewardIconSmallSprite != null);
            rewardIconSmall.sprite = rewardIconSmallSprite;
        }

        public void SetRect(Vector2 anchorMin, Vector2 anchorMax) {
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMax;
            // Zero offsets make the slot's edges match its anchors, so its size comes from the
            // anchor fractions alone.
            rect.offsetMin = new Vector2(0, 0);
            rect.offsetMax = new Vector2(0, 0);
        }
    }
}
