using System;

namespace Hospital
{
    /// <summary>
    /// Tells that a building (or a renovation) is finished. The text names the building: each
    /// building-ready text has a {0} for the name.
    /// </summary>
    public class BuildEndLocalNotification : LocalNotification
    {
        private readonly string buildingName;

        /// <summary>
        /// The building whose construction ends, when the reminder was made for one on the map.
        /// </summary>
        public readonly RotatableObject building;

        public BuildEndLocalNotification(DateTime fireDate, string buildingName)
            : base(fireDate)
        {
            this.buildingName = buildingName;
        }

        public BuildEndLocalNotification(DateTime fireDate, string buildingName, RotatableObject building)
            : this(fireDate, buildingName)
        {
            this.building = building;
        }

        public override string GetBody()
        {
            return string.Format(GetRandomBodyOfTag("BUILDING_READY_", 3), buildingName);
        }

        public override int getCooldown()
        {
            return 6;
        }

        public override LocalNotificationController.Group GetGroup()
        {
            return LocalNotificationController.Group.Building;
        }

        /// <summary>
        /// All building reminders share one id, so a batch keeps one unless the caller lifts the
        /// one-per-id rule.
        /// </summary>
        public override string GetId()
        {
            return GetTagToAnalitics();
        }

        public override string GetTagToAnalitics()
        {
            return "BuildingEnd";
        }
    }
}
