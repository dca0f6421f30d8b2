/*
 * Holds the tooltip's localized title and info texts and a plain counter label, and sets each from
 * values passed in.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ServicePackageTooltipUI : MonoBehaviour
    {
        [SerializeField] private Localize titleText;
        [SerializeField] private Localize infoText;
        [SerializeField] private TextMeshProUGUI countertext;


        public void SetTitleText(string term)
        {
            // The value is a localization term, not displayed text; the second argument is null.
            titleText.SetTerm(term, null);
        }

        public void SetInfoText(string term)
        {
            infoText.SetTerm(term, null);
        }

        public void SetCounterText(int currentCount, int requiredcount)
        {
            // Example: currentCount 3 and requiredcount 5 show "3/5".
            countertext.text = string.Format("{0}/{1}", currentCount, requiredcount);
        }
    }
}
