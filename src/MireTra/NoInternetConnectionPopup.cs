/*
 * Setter methods for the no-connection popup. Button actions are forwarded to the ButtonUI2
 * components. Title and body terms are looked up by popup type in a mapper asset and then given to
 * the localization components. A type with no mapper entry produces string.Empty as the term.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using MyBeautyFactory;

namespace MireTra
{
    public class NoInternetConnectionPopup : MonoBehaviour
    {
        [SerializeField] ButtonUI2 reloadButton;
        [SerializeField] ButtonUI2 contactButton;
        [SerializeField] Localize TitleLocalize;
        [SerializeField] Localize BodyLocalize;
        [SerializeField] NoInternetPopupTitleAndBodyLocalizationMaper localizationMaper;


        public void SetReloadButtonAction(UnityAction action)
        {
            reloadButton.SetOnClickAction(action);
        }

        public void SetContactButtonActive(bool setActive)
        {
            contactButton.gameObject.SetActive(setActive);
        }

        public void SetContactButtonAction(UnityAction action)
        {
            contactButton.SetOnClickAction(action);
        }

        public void SetTitle(NoInternetConnectionPoupType locKey)
        {
            TitleLocalize.SetTerm(localizationMaper.GetLocalizationTitleKeyForPopupType(locKey));
        }

        /// <summary>
        /// Uses the same popup type as SetTitle, so the title and body come from matching mapper
        /// entries.
        /// </summary>
        public void SetBody(NoInternetConnectionPoupType locKey)
        {
            BodyLocalize.SetTerm(localizationMaper.GetLocalizationBodyKeyForPopupType(locKey));
        }
    }
}
