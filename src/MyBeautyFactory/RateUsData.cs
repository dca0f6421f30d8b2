/*
 * Holds the rate-us popup's button actions and localized texts; the texts default to empty strings
 * rather than null.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class RateUsData
    {
        public UnityAction onBtnYes;
        public UnityAction onBtnLater;

        public string textBtnYes = string.Empty;
        public string textBtnLater = string.Empty;
        public string textBody = string.Empty;
        public string textTitle = string.Empty;
    }
}
