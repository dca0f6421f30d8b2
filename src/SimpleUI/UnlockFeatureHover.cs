/*
 * Shows one shared hover for a feature that is being unlocked. Open builds the panel on first use
 * and reuses it afterwards. Each open fills the progress bar from the build time and shows either
 * a free button or a diamond price, based on the remaining time. Opening and closing each send a
 * hover notification.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleUI
{
    public class UnlockFeatureHover : BaseHover
    {
        #region INSPECTOR

        [SerializeField] private TextMeshProUGUI buildingName;
        [SerializeField] private TextMeshProUGUI buyCost;
        [SerializeField] private Image buyWithDiamondsImage;
        [SerializeField] private ProgressPanelHover progressPanelHover;
        [SerializeField] private CustomButton buyWithDiamondsCustomButton;
        [SerializeField] private GameObject buyWithDiamondGameObject;
        [SerializeField] private GameObject buyFreeGameObject;
        
        #endregion
        
        #region COMMON

        private StaticInteractableObject staticObject;

        /// <summary>
        /// Set on the first successful Open and reused by later opens; nothing in this class sets
        /// it back to null.
        /// </summary>
        public static UnlockFeatureHover activeHover { get; private set; }

        public ProgressPanelHover GetProgressPanel()
        {
            return progressPanelHover;
        }
        
        protected void Initialize(float buildTime, StaticInteractableObject staticObject, string name, Action OnClose)
        {
            base.Initialize(OnClose);

            progressPanelHover.SetMaxValue(buildTime);
            progressPanelHover.SetProgressbarEnabled(true);
            progressPanelHover.convertToTime = true;
            
            // A cost of 0 shows the free option and makes the button image blink at 1.1. Any other
            // cost shows the price and stops blinking.
            int cost = DiamondCostCalculator.GetCostForBuilding(staticObject.GetBuildTimeLeft(), buildTime, string.Empty);

            if (cost == 0)
            {
                buyFreeGameObject.SetActive(true);
                buyWithDiamondGameObject.SetActive(false);
                
                TutorialUIController_MBF.Instance.BlinkImage(buyWithDiamondsCustomButton.gameObject.GetComponent<Image>(), 1.1f, true, 0f);
            }
            else
            {
                buyFreeGameObject.SetActive(false);
                buyWithDiamondGameObject.SetActive(true);
            
                buyCost.text = cost.ToString();
                
                TutorialUIController_MBF.Instance.StopBlinking();
            }
            
            buildingName.SetText(name);

            // Stored so OnSpeedUpClick acts on the object from the most recent open.
            this.staticObject = staticObject;
        }

        public void OnSpeedUpClick()
        {
            staticObject.TryToSpeedUp();
        }

        /// <summary>
        /// Returns null without opening anything when the tutorial condition is not met, so callers
        /// must handle null.
        /// </summary>
        public static UnlockFeatureHover Open(float buildTime, StaticInteractableObject staticObject, string name, Action OnClose)
        {
            if (!TutorialConditions_MBF.IsFulfilled(new ShowHoverTutorialCondition(HoverType.None)))
            {
                return null;
            }
            
            if (activeHover == null)
            {
                var newHover = Instantiate(UIController.get.unlockFeatureHoverPrefab);
                activeHover = newHover.GetComponent<UnlockFeatureHover>();
                // Scale is reset to 1 on the new instance only.
                activeHover.transform.localScale = new Vector3(1, 1, 1);
            }

            activeHover.Initialize(buildTime, staticObject, name, OnClose);

            NotificationCenter.Instance.HoverOpened.Invoke(new HoverNotificationEventArgs(HoverType.UnlockingFeature));
            
            return activeHover;
        }

        /// <summary>
        /// The closed notification follows the base close, mirroring the opened notification sent
        /// in Open.
        /// </summary>
        public override void Close()
        {
            base.Close();

            NotificationCenter.Instance.HoverClosed.Invoke(new HoverNotificationEventArgs(HoverType.UnlockingFeature));
        }

        public static UnlockFeatureHover GetActive()
        {
            return activeHover;
        }

        protected override void SetLayout() { }
        #endregion
    }
}
