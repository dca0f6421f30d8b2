using System;
using System.Collections.Generic;

namespace Hospital
{
    /// <summary>
    /// One NotificationGroup for every LocalNotificationController.Group, in the enum's order.
    /// The Default group is in the list too, but the settings show no switch for it.
    /// </summary>
    public class NotificationGroups
    {
        public readonly List<NotificationGroup> list = new List<NotificationGroup>();

        public NotificationGroups()
        {
            foreach (LocalNotificationController.Group group in Enum.GetValues(typeof(LocalNotificationController.Group)))
            {
                list.Add(new NotificationGroup(group));
            }
        }

        /// <summary>
        /// Switches every group on and stores it.
        /// </summary>
        public void TurnOn()
        {
            foreach (NotificationGroup group in list)
            {
                group.AllowNotificationSend = true;
                group.OnDataChanged();
            }
        }

        /// <summary>
        /// The group of the type, or null when the list has none.
        /// </summary>
        public NotificationGroup GetGroupByType(LocalNotificationController.Group type)
        {
            return list.Find(group => group.Group == type);
        }
    }
}
