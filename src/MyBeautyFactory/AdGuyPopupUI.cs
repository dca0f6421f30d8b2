/*
 * Thin wrapper over the popup's serialized widgets, in which each setter forwards one value to one
 * widget. The description goes through the I2 Localize component, so SetDescription takes a
 * localization term, such as CINEMA_YOU_GOT or AD_GUY_OFFER, rather than display text.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class AdGuyPopupUI : MonoBehaviour
    {
        [SerializeField] ButtonUI closeButton;
        [SerializeField] Localize subText;
        [SerializeField] ButtonUI confirmButton;
        [SerializeField] GameObject confirmText;
        [SerializeField] GameObject playImage;
        [SerializeField] private Image rewardItem;

        public void SetCloseButton(UnityAction onClick) => closeButton.SetButton(onClick);
        public void SetConfirmButton(UnityAction onClick) => confirmButton.SetButton(onClick);
        public void SetRewardItemImage(Sprite sprite) => rewardItem.sprite = sprite;
        public void SetDescription(string term) => subText.SetTerm(term);
        public void SetPopupActive(bool setActive) => gameObject.SetActive(setActive);
        public void SetButtonPlayImageActive(bool isActive) => playImage.SetActive(isActive);
        public void SetConfirmButtonTextActive(bool isActive) => confirmText.SetActive(isActive);
    }
}
