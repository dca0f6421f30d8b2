/*
 * Opens the infographics panel for one InfographicType. The type is kept in a field because both
 * key lookups read it, so it is stored before the data is built. Data goes to the controller
 * first, then the panel is shown; Exit closes it. Types without their own case fall back to
 * default keys.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
    public class InfographicsScreenInitializer : UIInitializer {
        [SerializeField]
        private InfographicsController infographicsController;

        private InfographicType type;

        /// <summary>
        /// closeAction is only bound to the panel's button; this method adds no closing of its own.
        /// </summary>
        public void Open(InfographicType type, UnityAction closeAction) {
            this.type = type;

            var data = new InfographicsData {
                TitleKey = GetTitleKey(),
                DescriptionKey = GetDescriptionKey(),
                CloseAction = closeAction,
                Type = this.type,
                ViewStrategy = new InfographicsViewStrategy()
            };
            infographicsController.Initialize(data);
            UIManager.onShowPanel(UiPanel.InfoGraphics);
        }

        /// <summary>
        /// Production and Universal have no case here and get the default title key.
        /// </summary>
        private string GetTitleKey() {
            switch (type) {
                case InfographicType.Treating:
                    return "TUTORIAL_V2/LEVEL_3_FLOWER_INFOGRAPHIC_TITLE";
                case InfographicType.RelaxHut:
                    return "TUTORIAL_V2/LEVEL_6_PREMIUM_INFOGRAPHIC _TITLE";
                case InfographicType.Harvest:
                    return "TUTORIAL_V2/LEVEL_4_HARVEST_INFOGRAPHIC _TITLE";
                case InfographicType.Voucher:
                    return "ORDER_VOUCHERS_SINGL";
                default:
                    // Any type without its own case, for example Production, gets this title.
                    return "TUTORIAL_V2/LEVEL_3_COSMETICS_TITLE";
            }
        }

        /// <summary>
        /// Every listed type has its own description; the default covers any other enum value.
        /// </summary>
        private string GetDescriptionKey() {
            switch (type) {
                case InfographicType.Harvest:
                    return "TUTORIAL_V2/LEVEL_4_HARVEST_INFOGRAPHIC";
                case InfographicType.Production:
                    return "TUTORIAL_V2/PRODUCING_COSMETICS_BODY_1";
                case InfographicType.Universal:
                    return "TUTORIAL_V2/LEVEL_5_UNIVERSAL_MAKERS_INFOGRAPHIC";
                case InfographicType.Treating:
                    return "TUTORIAL_V2/FLOWERS_INFOGRAPHIC";
                case InfographicType.RelaxHut:
                    return "TUTORIAL_V2/LEVEL_6_CLIENT_CARD_INFO_2";
                case InfographicType.Voucher:
                    return "ORDER_VOUCHERS_DESC_2";
                default:
                    return "TUTORIAL_V2/LEVEL_4_HARVEST_INFOGRAPHIC";
            }
        }

        public override void Exit() {
            UIManager.onClosePanel(UiPanel.InfoGraphics);
        }
    }
}
