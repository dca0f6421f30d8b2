/*
 * Plain holder for a facility name panel: a localization term, an icon, and next and previous
 * callbacks.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class FacilityNamePanelData
    {
        public string facilityNameTerm = string.Empty;
        public Sprite facilityIconSprite;

        public UnityAction onNextButton;
        public UnityAction onPreviousButton;
    }
}
