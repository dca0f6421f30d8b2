/*
 * Holds the widgets of one IAP bundle card and arranges up to four reward slots. A view strategy
 * fills the header, image, button and slots through the public setters. SetSlots first passes each
 * data entry to a slot and then picks a layout from the entry count, which turns slots on or off
 * and anchors them using rectangles set in the inspector.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory {
    public class IAPBundleCardUI : MonoBehaviour {
        [SerializeField]
        private BundleAnchors bundleAnchors;

        [SerializeField]
        private ButtonUI cardButton;

        [SerializeField]
        private GameObject deltaBundleObject;

        [SerializeField]
        private Image deltaImage;

        [SerializeField]
        private Image headerBg;

        [SerializeField]
        private TextMeshProUGUI headerLabel;

        [SerializeField]
        private GameObject localBundleObject;

        /// <summary>
        /// The layout methods index entries 0 to 3, so this array needs at least four controllers.
        /// </summary>
        [SerializeField]
        private BundleRewardSlotController[] slots;

        /// <summary>
        /// Only counts 1 to 4 change anything; any other count leaves every slot's active state and
        /// anchors as they were.
        /// </summary>
        private void SetLayout(int slotsCount) {
            switch (slotsCount) {
                case 1:
                    SetSingleLayout();
                    break;
                case 2:
                    SetDoubleLayout();
                    break;
                case 3:
                    SetTripleLayout();
                    break;
                case 4:
                    SetQuadrupleLayout();
                    break;
            }
        }

        private void SetSingleLayout() {
            slots[0].SetActive(true);
            slots[1].SetActive(false);
            slots[2].SetActive(false);
            slots[3].SetActive(false);
            // One reward fills the center area.
            slots[0].SetRect(bundleAnchors.centerFullAnchors.min, bundleAnchors.centerFullAnchors.max);
        }

        private void SetDoubleLayout() {
            slots[0].SetActive(true);
            slots[1].SetActive(true);
            slots[2].SetActive(false);
            slots[3].SetActive(false);
            // Two rewards are stacked: the first on top, the second below, each full width.
            slots[0].SetRect(bundleAnchors.topFullAnchors.min, bundleAnchors.topFullAnchors.max);
            slots[1].SetRect(bundleAnchors.bottomFullAnchors.min, bundleAnchors.bottomFullAnchors.max);
        }

        private void SetTripleLayout() {
            slots[0].SetActive(true);
            slots[1].SetActive(true);
            slots[2].SetActive(true);
            slots[3].SetActive(false);
            // Three rewards: the first spans the top, the other two share the bottom row.
            slots[0].SetRect(bundleAnchors.topFullAnchors.min, bundleAnchors.topFullAnchors.max);
            slots[1].SetRect(bundleAnchors.bottomLeftAnchors.min, bundleAnchors.bottomLeftAnchors.max);
            slots[2].SetRect(bundleAnchors.bottomRightAnchors.min, bundleAnchors.bottomRightAnchors.max);
        }

        private void SetQuadrupleLayout() {
            slots[0].SetActive(true);
            slots[1].SetActive(true);
            slots[2].SetActive(true);
            slots[3].SetActive(true);
            // Four rewards fill the quadrants in reading order: top left, top right, bottom left,
            // bottom right.
            slots[0].SetRect(bundleAnchors.topLeftAnchors.min, bundleAnchors.topLeftAnchors.max);
            slots[1].SetRect(bundleAnchors.topRightAnchors.min, bundleAnchors.topRightAnchors.max);
            slots[2].SetRect(bundleAnchors.bottomLeftAnchors.min, bundleAnchors.bottomLeftAnchors.max);
            slots[3].SetRect(bundleAnchors.bottomRightAnchors.min, bundleAnchors.bottomRightAnchors.max);
        }

        public void SetCardActive(bool setActive) {
            gameObject.SetActive(setActive);
        }

        public void SetDeltaBundleObjectActive(bool setActive) {
            deltaBundleObject.SetActive(setActive);
        }

        public void SetLocalBundleObjectActive(bool setActive) {
            localBundleObject.SetActive(setActive);
        }

        public void SetHeaderBg(Sprite headerBgSprite) {
            headerBg.sprite = headerBgSprite;
        }

        public void SetDeltaImage(Sprite deltaImageSprite) {
            deltaImage.sprite = deltaImageSprite;
        }

        public void SetHeaderText(string headerText) {
            headerLabel.text = headerText;
        }

        public void SetSlots(BundleRewardSlotData[] data) {
            // Too many entries cancel the whole call, so neither slot data nor layout changes.
            if (data.Length > slots.Length) {
                return;
            }

            // Entry i goes to slot i, so data order sets screen position, for example entry 0 of
            // three lands on top full width.
            for (var i = 0; i < data.Length; i++) {
                slots[i].SetBundleRewardSlot(data[i]);
            }

            // With an empty array no slot is filled and the count 0 picks no layout, so the slots
            // keep their previous state.
            SetLayout(data.Length);
        }

        public void SetCardButton(UnityAction onClick, string priceText) {
            cardButton.SetButton(onClick, priceText, null, null, true, false);
        }

        [System.Serializable]
        private struct BundleAnchors {
            public V2Anchors topLeftAnchors;
            public V2Anchors topRightAnchors;
            public V2Anchors bottomLeftAnchors;
            public V2Anchors bottomRightAnchors;
            public V2Anchors topFullAnchors;
            public V2Anchors bottomFullAnchors;
            public V2Anchors centerFullAnchors;
        }

        [System.Serializable]
        private struct V2Anchors {
            public Vector2 min;
            public Vector2 max;
        }
    }
}
