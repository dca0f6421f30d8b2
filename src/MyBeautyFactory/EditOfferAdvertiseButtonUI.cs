/*
 * Switches the advertise button between three layouts. The paid layout shows a diamond price with
 * a countdown below, the free layout shows only the tag, and the advertised layout shows a
 * checkmark with a localized label. Each public Set...View method first hides the label, timer,
 * tag and checkmark, then rewires the button and turns on only the parts its layout needs, so
 * nothing from the previous layout leaks through. Tag X and timer Y come from the serialized
 * position fields below.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using TMPro;

namespace MyBeautyFactory
{
    public class EditOfferAdvertiseButtonUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject advertisdCheckmark;

        [SerializeField]
        private ButtonUI advertiseButton;

        [SerializeField]
        private GameObject advertiseLabel;

        [SerializeField]
        private RectTransform advertiseTagRect;

        [SerializeField]
        private TextMeshProUGUI advertiseTimer;

        [SerializeField]
        private RectTransform advertiseTimerRect;

        /// <summary>
        /// Timer Y offsets: the bottom value is used under a price and the centre value when the
        /// timer shows the advertised label.
        /// </summary>
        [SerializeField]
        private float bottomAdvertiseTimerYPosition = -9f;

        [SerializeField]
        private float centerAdvertiseTimerYPosition = 2.5f;

        /// <summary>
        /// Tag X offsets: the free layout moves the tag to -170 by default and the paid and
        /// advertised layouts use -80.
        /// </summary>
        [SerializeField]
        private float freeAdvertiseTagXPosition = -170f;

        [SerializeField]
        private float paidAdvertiseTagXPosition = -80f;

        public void SetEditOfferAdvertiseButtonActive(bool SetActive)
        {
            gameObject.SetActive(SetActive);
        }

        /// <summary>
        /// Price and currency icon default to null; the free and advertised layouts call it with
        /// the action only.
        /// </summary>
        public void SetAdvertiseButton(UnityAction advertiseAction,
                                             string price = null,
                                             Sprite currencyImage = null)
        {
            advertiseButton.SetButton(advertiseAction,
                                      price,
                                      currencyImage);
        }

        private void SetAdvertiseLabelActive(bool setActive)
        {
            advertiseLabel.gameObject.SetActive(setActive);
        }

        private void SetAdvertiseTimerActive(bool setActive)
        {
            advertiseTimer.gameObject.SetActive(setActive);
        }

        public void SetAdvertiseTimer(string labelText)
        {
            advertiseTimer.text = labelText;
        }

        private void SetAdvertiseTagActive(bool setActive)
        {
            advertiseTagRect.gameObject.SetActive(setActive);
        }

        private void SetAdvertisdCheckmarkActive(bool setActive)
        {
            advertisdCheckmark.SetActive(setActive);
        }

        private void ClearAdvertiseButton()
        {
            SetAdvertiseLabelActive(false);
            SetAdvertiseTimerActive(false);
            SetAdvertiseTagActive(false);
            SetAdvertisdCheckmarkActive(false);
        }

        /// <summary>
        /// True picks the free X and false picks the paid X. Y keeps its current value, so only the
        /// horizontal position changes.
        /// </summary>
        private void SetAdvertiseTagPosition(bool isCenter)
        {
            advertiseTagRect.anchoredPosition =
                new Vector2(isCenter ?
                              freeAdvertiseTagXPosition :
                              paidAdvertiseTagXPosition,
                            advertiseTagRect.anchoredPosition.y);
        }

        /// <summary>
        /// True picks the bottom Y (-9 by default) and false picks the centre Y (2.5). X keeps its
        /// current value.
        /// </summary>
        private void SetAdvertiseTimerPosition(bool isBottom)
        {
            advertiseTimerRect.anchoredPosition =
                new Vector2(advertiseTimerRect.anchoredPosition.x,
                            isBottom ?
                              bottomAdvertiseTimerYPosition :
                              centerAdvertiseTimerYPosition);
        }

        /// <summary>
        /// The button shows the price with the diamond sprite. timeTillFree is formatted by
        /// UIController.GetFormattedTime into the timer at the bottom Y, and the label and the tag
        /// at the paid X are shown.
        /// </summary>
        public void SetPaidAdvertiseView(UnityAction onClick,
                                         string price,
                                         int timeTillFree)
        {
            ClearAdvertiseButton();

            SetAdvertiseButton(onClick,
                               price,
                               ResourcesHolder.Get().diamondSprite);

            SetAdvertiseTimer(UIController.GetFormattedTime(timeTillFree));
            SetAdvertiseTagPosition(false);

            SetAdvertiseLabelActive(true);
            SetAdvertiseTimerPosition(true);
            SetAdvertiseTimerActive(true);
            SetAdvertiseTagActive(true);
        }

        /// <summary>
        /// With no price or icon, only the tag is shown, at the free X. Label, timer and checkmark
        /// stay hidden from the clear step.
        /// </summary>
        public void SetFreeAdvertiseView(UnityAction onClick)
        {
            ClearAdvertiseButton();

            SetAdvertiseButton(onClick);
            SetAdvertiseTagPosition(true);

            SetAdvertiseTagActive(true);
        }

        /// <summary>
        /// Reuses the timer text for the localized ADVERTISED string at the centre Y, next to the
        /// checkmark and the tag at the paid X.
        /// </summary>
        public void SetAdvertisedView(UnityAction onClick)
        {
            ClearAdvertiseButton();

            SetAdvertiseButton(onClick);
            SetAdvertiseTagPosition(false);
            SetAdvertisdCheckmarkActive(true);

            SetAdvertiseTimerPosition(false);
            SetAdvertiseTimer(I2.Loc.ScriptLocalization.Get("ADVERTISED"));

            SetAdvertiseTagActive(true);
            SetAdvertiseTagPosition(false);
            SetAdvertiseTimerActive(true);
        }
    }
}
