/*
 * Switches one advertise button between three looks: advertised with the checkmark shown, free
 * with it hidden, or paid with a price and the diamond sprite and a checkmark state chosen by the
 * caller.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class AdvertiseButtonUI : MonoBehaviour
    {
        [SerializeField]
        private ButtonUI button;

        [SerializeField]
        private GameObject checkmark;

        public void SetAdvertisedView(UnityAction onClick)
        {
            // Passing null for the price and icon gives a plain button with no cost shown.
            button.SetButton(onClick, null, null);
            checkmark.SetActive(true);
        }

        public void SetFreeAdvertiseView(UnityAction onClick)
        {
            button.SetButton(onClick, null, null);
            checkmark.SetActive(false);
        }

        public void SetPaidAdvertiseView(UnityAction onClick, string price, bool checkmarkActive)
        {
            button.SetButton(onClick, price, ResourcesHolder.Get().diamondSprite);
            checkmark.SetActive(checkmarkActive);
        }
    }
}
