/*
 * Builds service counter popup data from a diagnostic room's info and hands it to the popup
 * controller, or closes the popup when no room is given. Titles are localized, and the reward
 * counter and reward amount come from the client wave controller for the room's type. Both the
 * close button and Exit close the panel through the UI manager.
 */
using I2.Loc;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ServiceCounterPopupInitializer : UIInitializer
    {
        /// <summary>
        /// Localization key for the header, looked up rather than shown directly.
        /// </summary>
        private const string HEADER_TITLE = "SCHEDULE_TITLE";

        [SerializeField]
        private ServiceCounterPopupController popupController;

        public void Initialize(DiagnosticRoomInfo roomInfo)
        {
            if (roomInfo != null)
            {
                var data = new ServiceCounterPopupData
                {
                    viewStrategy = new ServiceCounterPopupViewStrategy(),

                    headerTitle = ScriptLocalization.Get(HEADER_TITLE),
                    treatmentName = ScriptLocalization.Get(roomInfo.ShopTitle),
                    treatmentSprite = roomInfo.roomGfxSymbol,
                    counterCurrentValue = ReferenceHolder.Get().clientWaveController.GetCurrentRewardStep(roomInfo.TypeOfDiagRoom),
                    counterMaxValue = ReferenceHolder.Get().clientWaveController.GetMaxRewardStep(roomInfo.TypeOfDiagRoom),
                    numberOfRewards = ReferenceHolder.Get().clientWaveController.GetCurrentRewardAmount(roomInfo.TypeOfDiagRoom),

                    onCloseButtonClick = () =>
                    {
                        Exit();
                    }
                };

                popupController.Initialize(data);
            }
            else
            {
                // A null room closes the popup at once instead of showing empty data.
                Exit();
            }
        }


        public override void Exit()
        {
            UIManager.onClosePanel(UiPanel.ServiceCounterPopup);
        }
    }
}
