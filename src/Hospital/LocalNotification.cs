/*
 * Defines the local push-notification kinds for the hospital game and a UI row that switches a
 * notification group on or off. Each notification subclass passes its fire date to the base
 * constructor and answers the same questions: body text, cooldown, group, id and analytics tag. In
 * every subclass shown, the id is just the analytics tag. Bodies come from a fixed localization
 * key, from a random variant picked by key prefix and count, or from a message passed in at
 * construction. NotificationInfo binds to one NotificationGroup, shows its title and state, and
 * flips its AllowNotificationSend flag when its button is pressed.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System;
using Newtonsoft.Json;
using I2.Loc;

/// <summary>
/// Carries no message of its own: its only constructor takes no arguments and passes nothing to the
/// base exception.
/// </summary>
public class LocalNotificationException : System.SystemException
{
    public LocalNotificationException() { }
}

namespace Hospital
{
    /// <summary>
    /// UI row for a single notification group. SetData must run before any button click, because
    /// data stays null until then and every other method reads it.
    /// </summary>
    public class NotificationInfo : MonoBehaviour
    {
        public GameObject Check;
        private NotificationGroup data;
        public TextMeshProUGUI TitleText;
        public Button ToggleButton;
        public TextMeshProUGUI ToggleButtonText;

        /// <summary>
        /// Stores the group and redraws the row at once, so calling it again with another group
        /// rebinds the same row.
        /// </summary>
        public void SetData(NotificationGroup group)
        {
            data = group;
            Initialize();
        }

        private void Initialize()
        {
            TitleText.text = data.GetTitle();
            UpdateButtonState();
        }

        /// <summary>
        /// Shows the localized ON or OFF label and makes the check mark visible only while sending
        /// is allowed, so the label and the mark always agree with the flag.
        /// </summary>
        private void UpdateButtonState()
        {
            ToggleButtonText.text = data.AllowNotificationSend ? ScriptLocalization.Get("ON") : ScriptLocalization.Get("OFF");
            Check.SetActive(data.AllowNotificationSend);
        }

        /// <summary>
        /// Flips the flag first, then calls OnDataChanged so the group can act on the new value,
        /// and only then redraws, so the row shows the state after the change.
        /// </summary>
        public void OnToggleButtonClick()
        {
            data.AllowNotificationSend = !data.AllowNotificationSend;
            data.OnDataChanged();
            UpdateButtonState();
        }
    }

    public class AdGuyOfferLocalNotification : LocalNotification
    {
        public AdGuyOfferLocalNotification(DateTime fireDate)
                : base(fireDate)
        {
        }

        public override string GetBody()
        {
            string message = null;
            // The number returned here is appended to the key, so a result of 2 selects the key
            // ending in _2; the possible suffixes are whatever RandomNumber yields for these
            // bounds.
            var random = GameState.RandomNumber(1, 4);
            message = ScriptLocalization.Get("push_notifications/PUSH_AD_GUY_OFFER_AVAILABLE_" + random);
            return string.Format(message);
        }

        /// <summary>
        /// No cooldown at all, unlike every other kind in this file, which returns 5 or 6.
        /// </summary>
        public override int getCooldown()
        {
            return 0;
        }

        public override LocalNotificationController.Group GetGroup()
        {
            return LocalNotificationController.Group.Default;
        }

        /// <summary>
        /// Id equals the fixed analytics tag, so every instance of this class has the same id.
        /// </summary>
        public override string GetId()
        {
            return GetTagToAnalitics();
        }

        public override string GetTagToAnalitics()
        {
            return "AdGuyOfferReady";
        }
    }

/// <summary>
/// Production-group notification whose analytics tag and id are both "cosmetic". Its body is one of
/// the COSMETIC_READY_ variants, chosen by GetRandomBodyOfTag from that prefix and the count 5.
/// </summary>
public class AllProductionsEndLocalNotification : LocalNotification
    {
        public AllProductionsEndLocalNotification(DateTime fireDate)
                : base(fireDate)
        {
        }

        public override string GetTagToAnalitics()
        {
            return "cosmetic";
        }

        public override string GetBody()
        {
            return GetRandomBodyOfTag("COSMETIC_READY_", 5);
        }

        public override int getCooldown()
        {
            return 6;
        }

        public override LocalNotificationController.Group GetGroup()
        {
            return LocalNotificationController.Group.Production;
        }

        public override string GetId()
        {
            return GetTagToAnalitics();
        }
    }

    /// <summary>
    /// General-purpose notification whose body, group and tag are all chosen from its Type. The
    /// four constructors differ only in which extra value they store alongside the type.
    /// </summary>
    public class ExternalRoomEndBuildLocalNotification : LocalNotification
    {

        /// <summary>
        /// None is 0 and the rest count up by one in declaration order (Plantation 1, DoctorRoom 2,
        /// and so on), so inserting a member shifts the number of every later one. Only some
        /// members have a case in GetBody; the others produce an empty body.
        /// </summary>
        public enum Type
        {
            None = 0, Plantation, DoctorRoom, Level, VIPArraving, PatientReadyToCure, VIPReadyToCure, PatientCuresReady, Remaind, EpidemyEndSoon, BubbleBoyFreeEntry, DailyQuestNewDay, DailyQuestDayEnding, VIPEndDiagnose, GoodieBox, LevelGoal, SingleMedicineEnd,
            SingleCurePatient, StartGlobalEvent, MidGlobalEvent, GlobalEventMaxChests, Masteries, PatientHelpRequest, AllTreatmentsComplete, StoryReady, Calendar, CalendarEnd, ClientWaveCompleted,
            ConciergeReadyToBeSend, ConciergeReadyToBeCollected
        };

        public Type type;
        public MedicineRef med;
        public RotatableObject rotatableObject;
        /// <summary>
        /// Set only by the four-argument constructor. GetBody reads firstParam for
        /// ClientWaveCompleted.
        /// </summary>
        private string firstParam;
        private string secondParam;

        public ExternalRoomEndBuildLocalNotification(DateTime fireDate, Type type)
            : base(fireDate)
        {
            this.type = type;
        }

        public ExternalRoomEndBuildLocalNotification(DateTime fireDate, Type type, string firstParam, string secondParam)
            : base(fireDate)
        {
            this.type = type;
            this.firstParam = firstParam;
            this.secondParam = secondParam;
        }

        public ExternalRoomEndBuildLocalNotification(DateTime fireDate, Type type, MedicineRef med)
            : base(fireDate)
        {
            this.type = type;
            this.med = med;
        }

        public ExternalRoomEndBuildLocalNotification(DateTime fireDate, Type type, RotatableObject rotatableObject)
            : base(fireDate)
        {
            this.type = type;
            this.rotatableObject = rotatableObject;
        }

        /// <summary>
        /// None maps to "Custom"; any other value maps to its member name, so Type.StoryReady gives
        /// "StoryReady". An integer cast to Type that matches no member would make Enum.GetName
        /// return null.
        /// </summary>
        public override string GetTagToAnalitics()
        {
            if (type == Type.None)
            {
                return "Custom";
            }

            return Enum.GetName(typeof(Type), this.type);
        }

        /// <summary>
        /// ClientWaveCompleted gets 5. Every other type gets 6, including the three named in the
        /// second branch.
        /// </summary>
        public override int getCooldown()
        {
            if (type == Type.ClientWaveCompleted)
            {
                return 5;
            }
            else if (
                type == Type.VIPReadyToCure ||
                type == Type.Level ||
                type == Type.PatientReadyToCure)
            {
                return 6;
            }

            return 6;
        }

        /// <summary>
        /// Types with a case pick a random variant by key prefix and variant count; every other
        /// type, None included, returns an empty string.
        /// </summary>
        public override string GetBody()
        {
            switch (type)
            {
                case Type.Plantation:
                    return GetRandomBodyOfTag("PLANTS_READY_", 5);

                case Type.AllTreatmentsComplete:
                    return GetRandomBodyOfTag("TREATMENT_COMPLETE_", 5);

                case Type.StoryReady:
                    return GetRandomBodyOfTag("STORY_", 5);

                case Type.Calendar:
                    return GetRandomBodyOfTag("DAILY_REWARD_", 6);

                case Type.CalendarEnd:
                    return GetRandomBodyOfTag("DAILY_REWARD_END_", 3);

                case ExternalRoomEndBuildLocalNotification.Type.ClientWaveCompleted:
                    // The chosen variant is used as a format string, so a {0} placeholder in it is
                    // replaced by firstParam. If the object was built without the string
                    // parameters, firstParam is null and String.Format substitutes an empty
                    // string.
                    return String.Format(GetRandomBodyOfTag("CLIENT_WAVE_COMPLETED_", 2), firstParam);

                case Type.ConciergeReadyToBeCollected:
                    return GetRandomBodyOfTag("ORDER_COMPLETED_", 3);

                case Type.ConciergeReadyToBeSend:
                    return GetRandomBodyOfTag("ORDER_AVAILABLE_", 3);

                case Type.Level:
                    return GetRandomBodyOfTag("COME_BACK_", 6);

                default: { return string.Empty; }
            }
        }

        /// <summary>
        /// Maps each type to a notification group. Anything without its own case, None included,
        /// falls into Guest, the same group used by AllTreatmentsComplete, Calendar, CalendarEnd
        /// and ClientWaveCompleted.
        /// </summary>
        public override LocalNotificationController.Group GetGroup()
        {
            switch (type)
            {
                case Type.Plantation:
                    return LocalNotificationController.Group.Production;

                case Type.AllTreatmentsComplete:
                    return LocalNotificationController.Group.Guest;

                case Type.StoryReady:
                    return LocalNotificationController.Group.Story;

                case Type.Calendar:
                    return LocalNotificationController.Group.Guest;

                case Type.CalendarEnd:
                    return LocalNotificationController.Group.Guest;

                case Type.ClientWaveCompleted:
                    return LocalNotificationController.Group.Guest;

                case Type.ConciergeReadyToBeSend:
                case Type.ConciergeReadyToBeCollected:
                    return LocalNotificationController.Group.Concierge;
                case Type.Level:
                    return LocalNotificationController.Group.Default;

                default: { return LocalNotificationController.Group.Guest; }
            }
        }

        /// <summary>
        /// Id is the analytics tag, so two notifications of the same Type share one id, and every
        /// None notification has the id "Custom".
        /// </summary>
        public override string GetId()
        {
            return GetTagToAnalitics();
        }
    }

/// <summary>
/// Social-group notification that shows the message given at construction unchanged; its tag and id
/// are always "GameEventStart".
/// </summary>
public class GameEventLocalNotification : LocalNotification
    {
        private string message;
        
        public GameEventLocalNotification(DateTime fireDate, string message)
                : base(fireDate)
        {
            this.message = message;
        }

        public override int getCooldown()
        {
            return 6;
        }

        public override string GetTagToAnalitics()
        {
            return "GameEventStart";
        }

        public override string GetBody()
        {
            return this.message;
        }

        public override LocalNotificationController.Group GetGroup()
        {
            return LocalNotificationController.Group.Social;
        }

        public override string GetId()
        {
            return GetTagToAnalitics();
        }
    }

/// <summary>
/// Building-group notification: the passed message is the body, and "NewFeatureBuildingUnlock" is
/// both tag and id.
/// </summary>
public class NewFeatureUnlockLocalNotification : LocalNotification
    {
        private string message;

        public NewFeatureUnlockLocalNotification(DateTime fireDate, string message)
                : base(fireDate)
        {
            this.message = message;
        }

        public override string GetBody()
        {
            return this.message;
        }

        public override int getCooldown()
        {
            return 6;
        }

        public override LocalNotificationController.Group GetGroup()
        {
            return LocalNotificationController.Group.Building;
        }

        public override string GetId()
        {
            return GetTagToAnalitics();
        }

        public override string GetTagToAnalitics()
        {
            return "NewFeatureBuildingUnlock";
        }
    }

    /// <summary>
    /// Notification with a fixed localized body. It shares the PremiumClient group with
    /// PremiumClientTimeLeftLocalNotification but has its own id.
    /// </summary>
    public class PremiumClientArrivedLocalNotification : LocalNotification
    {
        public PremiumClientArrivedLocalNotification(DateTime fireDate)
                : base(fireDate)
        {
        }

        public override string GetBody()
        {
            string message = ScriptLocalization.Get("push_notifications/PUSH_PREMIUM_CLIENT_ARRIVED");
            return string.Format(message);
        }

        public override int getCooldown()
        {
            return 6;
        }

        public override LocalNotificationController.Group GetGroup()
        {
            return LocalNotificationController.Group.PremiumClient;
        }

        public override string GetId()
        {
            return GetTagToAnalitics();
        }

        public override string GetTagToAnalitics()
        {
            return "PremiumClientArrived";
        }
    }

    /// <summary>
    /// Same shape as the arrival notification, differing only in body key and in its tag and id.
    /// </summary>
    public class PremiumClientTimeLeftLocalNotification : LocalNotification
    {
        public PremiumClientTimeLeftLocalNotification(DateTime fireDate)
                : base(fireDate)
        {
        }

        public override string GetBody()
        {
            string message = ScriptLocalization.Get("push_notifications/PUSH_PREMIUM_CLIENT_LEAVING_SOON");
            return string.Format(message);
        }

        public override int getCooldown()
        {
            return 6;
        }

        public override LocalNotificationController.Group GetGroup()
        {
            return LocalNotificationController.Group.PremiumClient;
        }

        public override string GetId()
        {
            return GetTagToAnalitics();
        }

        public override string GetTagToAnalitics()
        {
            return "PremiumClientTimeLeft";
        }
    }

    /// <summary>
    /// Default-group notification with one fixed localized body and the id "ObstacleAdsReady".
    /// </summary>
    public class RemoveObstacleForAdLocalNotification : LocalNotification
    {
        public RemoveObstacleForAdLocalNotification(DateTime fireDate)
                : base(fireDate)
        {
        }

        public override string GetBody()
        {
            string message = null;
            message = ScriptLocalization.Get("push_notifications/PUSH_REMOVE_OBSTACLE_FOR_FREE");
            return string.Format(message);
        }

        public override int getCooldown()
        {
            return 6;
        }

        public override LocalNotificationController.Group GetGroup()
        {
            return LocalNotificationController.Group.Default;
        }

        public override string GetId()
        {
            return GetTagToAnalitics();
        }

        public override string GetTagToAnalitics()
        {
            return "ObstacleAdsReady";
        }
    }
}
