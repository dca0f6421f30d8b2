/*
 * Hover for an area that is being unlocked; it shows build progress and a diamond price for
 * finishing at once. Initialize reads the total and remaining unlock time from the area and
 * subscribes to the static SingleRectArea.onCounterUpdate event. OnUpdate then advances the bar
 * and reprices the speed-up for the matching area id, and it closes the hover when the time
 * reaches zero. Close and OnDestroy unsubscribe, and Open reuses one shared instance.
 */
using System;
using Hospital;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleUI
{
    public class ExpandBuildingHover : BaseHover
    {
        [SerializeField] TextMeshProUGUI  buyCost                  = null;
        [SerializeField] Image            buyWithDiamondsImage     = null;
        [SerializeField] GameObject       currencyGameObject       = null;
        [SerializeField] ProgressPanelHover progressPanelHover      = null;
        [SerializeField] CustomButton     buyWithDiamondsCustomButton = null;

        public static ExpandBuildingHover activeHover { get; private set; }
        public ProgressPanelHover         GetProgressPanel() { return progressPanelHover; }

        private IMapArea mapArea;
        private float    maxBuildDuration;

        protected void Initialize(IMapArea mapArea, Action OnClose)
        {
            // The unlock time is read once as the bar's maximum; later updates report only the
            // time left.
            base.Initialize(OnClose);

            maxBuildDuration = mapArea.GetUnlockingTime();
            progressPanelHover.SetMaxValue(maxBuildDuration);
            progressPanelHover.SetProgressbarEnabled(true);
            progressPanelHover.convertToTime = true;
            UpdateSpeedUpCost(mapArea.GetUnlockingTimLeft());
            currencyGameObject.SetActive(true);

            // Stored before subscribing, because OnUpdate reads mapArea to filter events.
            this.mapArea = mapArea;

            SingleRectArea.onCounterUpdate += OnUpdate;
        }

        private void UpdateSpeedUpCost(float timeLeft)
        {
            // The price depends on both the time left and the full duration, so it is recomputed
            // on every counter update.
            var cost = DiamondCostCalculator.GetCostForBuilding(timeLeft, maxBuildDuration);
            buyCost.text = cost.ToString();
        }

        private void OnUpdate(int areaId, float timeLeft)
        {
            if (areaId == mapArea.GetID())
            {
                // The bar shows elapsed time: a 100-second build with 30 seconds left is set to
                // 70. The area's progressID is passed by reference to the panel.
                GetProgressPanel().SetValue(maxBuildDuration - timeLeft, ref ((SingleRectArea) mapArea).progressID);
                UpdateSpeedUpCost(timeLeft);

                // Exact zero closes the hover, which also unsubscribes from the event.
                if (timeLeft == 0)
                {
                    Close();
                }
            }
        }

        public void OnSpeedUpClick()
        {
            HospitalAreasMapController.Map.SpeedUpExpand(mapArea);
        }

        public static ExpandBuildingHover Open(IMapArea mapArea, Action OnClose)
        {
            if (!TutorialConditions_MBF.IsFulfilled(new ShowHoverTutorialCondition(HoverType.None)))
            {
                return null;
            }

            // Created once and reused; each Open runs Initialize again, which subscribes again
            // after a Close has unsubscribed.
            if (activeHover == null)
            {
                GameObject instance = Instantiate(UIController.get.expandBuildingHoverPrefab);
                activeHover = instance.GetComponent<ExpandBuildingHover>();
                activeHover.transform.localScale = new Vector3(1, 1, 1);
            }

            activeHover.Initialize(mapArea, OnClose);

            NotificationCenter.Instance.HoverOpened.Invoke(new HoverNotificationEventArgs(HoverType.ExpandBuildingHover));

            return activeHover;
        }

        public override void Close()
        {
            base.Close();

            SingleRectArea.onCounterUpdate -= OnUpdate;

            NotificationCenter.Instance.HoverClosed.Invoke(new HoverNotificationEventArgs(HoverType.ExpandBuildingHover));
        }

        /// <summary>
        /// Unsubscribes even when the object is destroyed without Close, so the static event does
        /// not call into a destroyed hover.
        /// </summary>
        private void OnDestroy()
        {
            SingleRectArea.onCounterUpdate -= OnUpdate;
        }

        public static ExpandBuildingHover GetActive()
        {
            return activeHover;
        }

        protected override void SetLayout()
        {
        }
    }
}
