/*
 * Serialized references to a facility name panel's icon, localized name, and next and previous
 * buttons, with one setter per widget. The name is given as a localization term, not as display
 * text. Each button's click action and its active state are set through separate calls.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class FacilityNamePanelUI : MonoBehaviour
    {
        [SerializeField]
        private Image facilityIcon = null;
        [SerializeField]
        private Localize facilityNameLoc = null;

        [SerializeField]
        private ButtonUI nextFacilityButton = null;
        [SerializeField]
        private ButtonUI previousFacilityButton = null;

        public void SetPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetPreviousFacilityButtonActive(bool setActive)
        {
            previousFacilityButton.SetButtonActive(setActive);
        }

        public void SetNextFacilityButtonActive(bool setActive)
        {
            nextFacilityButton.SetButtonActive(setActive);
        }

        public void SetFacilityName(string nameTerm)
        {
            // The I2 Localize component looks the term up, so nameTerm must be a term key, and the
            // shown text follows the current language.
            facilityNameLoc.SetTerm(nameTerm);
        }

        public void SetPreviousFacilityButton(UnityAction onClick)
        {
            previousFacilityButton.SetButton(onClick);
        }

        public void SetNextFacilityButton(UnityAction onClick)
        {
            nextFacilityButton.SetButton(onClick);
        }

        public void SetFacilityIcon(Sprite facilityIconSprite)
        {
            facilityIcon.sprite = facilityIconSprite;
        }
    }
}
