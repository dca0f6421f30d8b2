using Hospital;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleUI
{
    /// <summary>
    /// The hover over a building under construction: its time left and the speed-up for diamonds.
    /// One instance is kept and opened again for each building tapped; while open it follows the
    /// build's timer, and it closes once the build is over.
    /// </summary>
    public class BuildingHover : BaseHover
    {
        [SerializeField] private TextMeshProUGUI timeLeftText = null;
        [SerializeField] private TextMeshProUGUI speedUpCostText = null;
        [SerializeField] private Button speedUpButton = null;

        private static BuildingHover instance;
        private RotatableObject building;

        /// <summary>
        /// Returns null while the tutorial blocks hovers.
        /// </summary>
        public static BuildingHover Open(RotatableObject building)
        {
            if (!TutorialConditions_MBF.IsFulfilled(new ShowHoverTutorialCondition(HoverType.Building)))
            {
                return null;
            }

            if (instance == null)
            {
                instance = Instantiate(UIController.get.buildingHoverPrefab).GetComponent<BuildingHover>();
            }

            instance.Initialize(building);

            NotificationCenter.Instance.HoverOpened.Invoke(new HoverNotificationEventArgs(HoverType.Building));

            return instance;
        }

        private void Initialize(RotatableObject building)
        {
            base.Initialize();
            this.building = building;
            SetWorldPointHovering(new Vector3(building.position.x, 0, building.position.y));
            Refresh();

            speedUpButton.onClick.RemoveAllListeners();
            speedUpButton.onClick.AddListener(OnSpeedUpClick);
        }

        /// <summary>
        /// Ends the build for the price shown; without enough diamonds the building opens the
        /// diamond shop.
        /// </summary>
        public void OnSpeedUpClick()
        {
            building.SpeedUpBuilding();
            Close();
        }

        protected override void Update()
        {
            base.Update();
            if (building == null)
            {
                return;
            }
            if (building.state != RotatableObject.State.building)
            {
                Close();
                return;
            }
            Refresh();
        }

        private void Refresh()
        {
            timeLeftText.text = UIController.GetFormattedShortTime(Mathf.CeilToInt(building.BuildStartTime));
            speedUpCostText.text = building.GetSpeedUpCost().ToString();
        }

        public override void Close()
        {
            building = null;
            base.Close();

            NotificationCenter.Instance.HoverClosed.Invoke(new HoverNotificationEventArgs(HoverType.Building));
        }

        /// <summary>
        /// The open hover when it is a building hover, else null.
        /// </summary>
        public static BuildingHover GetActive()
        {
            UIController controller = UIController.get;
            return controller != null ? controller.ActiveHover as BuildingHover : null;
        }

        protected override void SetLayout()
        {
        }
    }
}
