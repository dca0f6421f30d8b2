/*
 * Drives the area expansion popup. Open stores the area and calls Initialize. Initialize opens the
 * base panel, clears the confirmation flag and fills the popup, wiring close to Exit, buy to Buy
 * and the price to AlgorithmHolder.GetExpandCost for the area. Exit runs the base exit, hides the
 * map's border and closes the panel.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ExpandPopupInitializer : UIInitializer
    {
        [SerializeField] private ExpandPopupController expandPopupUI;

        private ExpansionType expansionType;
        private Hospital.IMapArea areaData;
        /// <summary>
        /// Reset on every Initialize. A successful purchase therefore blocks a second one only
        /// until the popup is opened again.
        /// </summary>
        private bool isConfirmed = false;

        public void OnEnable()
        {
        }

        public void Open(Hospital.IMapArea areaData)
        {
            this.areaData = areaData;
            expansionType = areaData.GetExpansionType();
            Initialize();
        }

        public void Initialize()
        {
            base.Open();
            isConfirmed = false;

            ExpandPopupData expandData = new ExpandPopupData()
            {
                onButtonClose = delegate
                {
                    Exit();
                },

                onButtonBuy = delegate
                {
                    Buy();
                },

                price = AlgorithmHolder.GetExpandCost(areaData),
                areaSprite = null
            };

            expandPopupUI.Initialize(expandData);
        }

        public void Exit()
        {
            base.Exit();
            Hospital.HospitalAreasMapController.Map.HideTransformBorder();
            UIManager.onClosePanel.Invoke(UiPanel.ExpandPopup);
        }

        /// <summary>
        /// Stores whether BuyExpand succeeded, then exits in either case. A failed purchase leaves
        /// the flag false.
        /// </summary>
        private void Buy()
        {
            if (!isConfirmed)
            {
                isConfirmed = Hospital.HospitalAreasMapController.Map.BuyExpand();
                Exit();
            }
        }
    }
}
