/*
 * Widgets of the income station hover panel, each filled from one value of IncomeStationHoverData.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

namespace MyBeautyFactory {
    public class IncomeStationHoverUI : MonoBehaviour {
        [SerializeField]
        private Localize title;

        [SerializeField]
        private TextMeshProUGUI coins;

        [SerializeField]
        private TextMeshProUGUI time;

        [SerializeField]
        private LocalizationParamsManager localizationParams;

        public void SetTitle(string term) {
            title.SetTerm(term);
        }

        public void SetChance(int value) {
            // The chance goes in as the localization parameter "CHANCE", so 15 becomes "15" inside
            // the localized text.
            localizationParams.SetParameterValue("CHANCE", value.ToString());
        }

        public void SetCoins(int amount) {
            // 12 shows as "12/".
            coins.text = amount + "/";
        }

        public void SetTime(int amount) {
            // 30 shows as "30 s".
            time.text = amount + " s";
        }
    }
}
