using I2.Loc;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The settings switch of one kind of reminder. Every group starts on; OnDataChanged keeps the
    /// flag in PlayerPrefs, so a group switched off stays off after a restart.
    /// </summary>
    public class NotificationGroup
    {
        private const string PREFS_KEY_PREFIX = "notification_group_";
        private const string TITLE_TERM_PREFIX = "SETTINGS/NOTIFICATION_GROUP_";

        public readonly LocalNotificationController.Group Group;

        private bool allowNotificationSend = true;
        private bool loaded;

        public NotificationGroup(LocalNotificationController.Group group)
        {
            Group = group;
        }

        /// <summary>
        /// Whether reminders of this group may be scheduled. The stored flag is read on first use.
        /// </summary>
        public bool AllowNotificationSend
        {
            get
            {
                Load();
                return allowNotificationSend;
            }
            set
            {
                Load();
                allowNotificationSend = value;
            }
        }

        /// <summary>
        /// The group's name as the settings list shows it, e.g. the term
        /// SETTINGS/NOTIFICATION_GROUP_PRODUCTION.
        /// </summary>
        public string GetTitle()
        {
            return ScriptLocalization.Get(TITLE_TERM_PREFIX + Group.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// Stores the current flag.
        /// </summary>
        public void OnDataChanged()
        {
            PlayerPrefs.SetInt(GetPrefsKey(), AllowNotificationSend ? 1 : 0);
            PlayerPrefs.Save();
        }

        private void Load()
        {
            if (loaded)
            {
                return;
            }

            loaded = true;
            allowNotificationSend = PlayerPrefs.GetInt(GetPrefsKey(), 1) == 1;
        }

        private string GetPrefsKey()
        {
            return PREFS_KEY_PREFIX + Group;
        }
    }
}
