/*
 * Builds and schedules the game's local push reminders when the app is paused or quits, and
 * cancels them when the player comes back. SetAllNotifications cancels what is already scheduled
 * and then calls SetUp, which runs the package checks twice: the first pass accepts only reminders
 * due within the priority window, and the second pass has no time limit. The special checks then
 * add their reminders, and SendNotifications spaces the collected list and schedules it. Each
 * check works out a fire time from live game objects and passes a LocalNotification to
 * SetNotification, which filters it by group settings, minimum cooldown, silent hours, the
 * priority window and duplicate ids. The fields now, NotificationCounter, CheckForTimePriority and
 * notificationsToSchedule carry state between these calls, so the calls must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hospital.Story;
using Hospital.Story.States;
using UnityEngine;

namespace Hospital
{
    public class LocalNotificationController : MonoBehaviour
    {
        /// <summary>
        /// Awake
        /// </summary>
        void Awake()
        {
            // The most recently awakened controller always replaces the stored instance. An
            // existing one only triggers a warning and is not destroyed.
            if(instance != null)
            {
                Debug.LogWarning("There are possibly multiple instances of LocalNotificationController on scene!");
            }

            instance = this;
        }

        #region Fields

        /// <summary>
        /// This is the backing field for Instance. It is set in Awake and is never cleared here, so
        /// it can still point at a destroyed controller.
        /// </summary>
        private static LocalNotificationController instance;

        /// <summary>
        /// The value is in minutes. SetUpLevelNotification adds it to now for level-6 reminders.
        /// </summary>
        public int LVL_6_GENERIC_PUSH_OFFSET_DURATION_IN_MINUETS;
        public int LVL_7_GENERIC_PUSH_OFFSET_DURATION_IN_MINUETS;
        public int PATIENT_READY_TO_CURE_OFFSET_DURATION_IN_MINUTES;
        public int VIP_READY_TO_CURE_OFFSET_DURATION_IN_MINUTES;

        public int REMAIND_NOTIFICATION_OFFSET_IN_HOURS;

        /// <summary>
        /// The value is in minutes. During the priority pass, SetNotification drops any reminder
        /// that fires later than this many minutes after now.
        /// </summary>
        public int PRIORITY_DURATION_IN_MINUTES;

        /// <summary>
        /// SetNotification looks up the group of each notification here to decide whether it may be
        /// sent at all.
        /// </summary>
        public NotificationGroups notificationGroups = new NotificationGroups();

        /// <summary>
        /// Together with SilentEndTime, this marks the hours in which no reminder may fire while
        /// SilentZoneOn is true. The check treats the window as running across midnight.
        /// </summary>
        public System.TimeSpan SilentStartTime = GetTimeSpan(22, 0);
        public System.TimeSpan SilentEndTime = GetTimeSpan(7, 0);
        public bool SilentZoneOn = false;

        /// <summary>
        /// This is captured once per build so that every reminder in one pass is measured from the
        /// same moment.
        /// </summary>
        private System.DateTime now;
        private NotificationData data;
        /// <summary>
        /// Once NotificationCounter reaches this value, SetNotification aborts the package pass by
        /// throwing, as long as breakProcess is true.
        /// </summary>
        readonly int MaxNotificationsCount = 2;
        /// <summary>
        /// When true, SetNotification also rejects reminders that fire later than
        /// PRIORITY_DURATION_IN_MINUTES from now. SetUp turns it on for the first package pass, and
        /// both the second pass and the special checks turn it off.
        /// </summary>
        private bool CheckForTimePriority = true; //this parameter determines if we are making Priority Package of CheckforTime Package or Not
        /// <summary>
        /// The counter is reset only in SetUp, so it keeps counting across both package passes.
        /// Together the two passes can add at most two breaking reminders.
        /// </summary>
        private int NotificationCounter;
        private List<LocalNotification> notificationsToSchedule = new List<LocalNotification>();
        /// <summary>
        /// SendNotifications makes sure that each scheduled reminder fires at least this many
        /// seconds after the one before it.
        /// </summary>
        private int CooldownBetweenNotifications = 3600;//in seconds

        /// <summary>
        /// At these player levels, SetUpComeBackPushesOnLevels adds one reminder for each entry in
        /// comebackHoursForLevelPushes. Each entry is an offset in hours from now.
        /// </summary>
        List<int> comebackLevelsPushes = new List<int> { 4, 5 };
        List<int> comebackHoursForLevelPushes = new List<int> { 1, 3, 6, 12 };
 
        /// <summary>
        /// These are persisted one-shot flags for the XP-band reminders. Each flag is set as soon
        /// as its reminder is queued, so the band is not offered again after the data is saved and
        /// loaded.
        /// </summary>
        [System.Serializable]
        class NotificationData
        {
            public bool Level6Part1NotificationSend = false;
            public bool Level6Part2NotificationSend = false;
            public bool Level6Part3NotificationSend = false;

            public bool Level7Part1NotificationSend = false;
            public bool Level7Part2NotificationSend = false;
            public bool Level7Part3NotificationSend = false;
            public bool Level7Part4NotificationSend = false;
        }


        public enum Group
        {
            Building = 0,
            Production = 1,
            Guest = 2,
            Story = 3,
            Social = 4,
            Default = 5,
            PremiumClient = 6,
            Concierge = 7
        }

        public delegate void OnSuccess();

        private const int NOTIFICATION_START_XP_DISTANC_FROM_LVL = 15;

        #endregion

        /// <summary>
        /// Instance
        /// </summary>
        public static LocalNotificationController Instance
        {
            get
            {
                // Callers get null, together with a warning, when no controller has awakened yet.
                if(instance == null)
                {
                    Debug.LogWarning("There is no LocalNotificationController instance on scene!");
                }

                return instance;
            }
        }

        /// <summary>
        /// Turn on all notifications
        /// </summary>
        public void TurnOnAllNotifications()
        {
            notificationGroups.TurnOn();
        }

        /// <summary>
        /// Is All notifications OFF
        /// </summary>
        public bool IsAllNotificationsOff()
        {
            // If a single group allows sending, the result is false. An empty group list counts as
            // all off.
            foreach(NotificationGroup group in notificationGroups.list)
            {
                if(group.AllowNotificationSend)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Calls RegisterForNotification() method with some conditions
        /// </summary>
        public void TryRegisterForNotifications()
        {
            // Registration is requested only after the tutorial has reached the point named by
            // this condition. Otherwise nothing happens.
            if(TutorialConditions_MBF.IsFulfilled(new RegisterNotificationsTutorialCondition()))
            {
                RegisterForNotification();
            }
        }

        /// <summary>
        /// Registers for notification
        /// </summary>
        private void RegisterForNotification()
        {
            AnalyticsController.instance.RegisterForPushNotifications();
        }

        public bool IsRegisteredForNotifications()
        {
            return true;
        }

        public void Test()
        {
            // This runs the same sequence as SetUpNotifications, but it does not cancel scheduled
            // reminders or save plugin values first.
            now = System.DateTime.Now;
            try
            {
                SetUp();
            }
            catch (LocalNotificationException)
            {

            }
            SetUpSpecialNotifications();
            SendNotifications();
        }

        public static System.TimeSpan GetTimeSpan(int hour, int min)
        {
            // The date part is ignored and only the time of day is kept. For example, (22, 0)
            // gives 22:00:00. The hour must be 0 to 23 and the minute 0 to 59, or the DateTime
            // constructor throws.
            return new System.DateTime(1, 1, 1, hour, min, 0).TimeOfDay;
        }

        /// <summary>
        /// Save all notifications to list, prepared for scheduling
        /// </summary>
        private void SetUpNotifications()
        {
            // All offsets in this build are added to this single timestamp.
            now = System.DateTime.Now;
            try
            {
                // SetUp throws LocalNotificationException as its way of stopping early once enough
                // reminders are collected. Catching it here keeps whatever was already added and
                // moves on to the special checks.
                SetUp();
            }
            catch (LocalNotificationException)
            {

            }
            // This call sits outside the try block. That works because every special check calls
            // SetNotification with breakProcess false, so none of them throws
            // LocalNotificationException.
            SetUpSpecialNotifications();
            SendNotifications();
        }

        private void SetUp()
        {
            // The counter and list are reset only here. Anything the special checks add later is
            // appended to the list that this method leaves behind.
            NotificationCounter = 0;
            notificationsToSchedule.Clear();
            CheckForTimePriority = true;
            // This is the priority pass, which only accepts reminders due within
            // PRIORITY_DURATION_IN_MINUTES. If it reaches MaxNotificationsCount, the exception
            // skips the second pass entirely.
            SetUpPackage();
            CheckForTimePriority = false;
            // This is the unrestricted pass. Reminders that the first pass already added are
            // rejected here as duplicates by id, so this pass only fills the remaining slots with
            // later ones.
            SetUpPackage();
        }

        private void SendNotifications()
        {
            // Ids start at 1, and each scheduled reminder gets the next number in fire order.
            int localIDCounter = 0;
            System.DateTime mayNotifcationBeSendDateTime = System.DateTime.Now;

            // OrderBy reads the fire dates once when the loop starts, so moving a date inside the
            // loop does not reorder the remaining items.
            foreach (LocalNotification not in notificationsToSchedule.OrderBy(x => x.GetFireDate()))
            {
                localIDCounter++; //this id is for android. We need to have for each notification uniq id for android platform
                if(localIDCounter > 1)
                {
                    // This pushes a reminder so it fires at least CooldownBetweenNotifications
                    // after the previous one as finally scheduled. For example, fire times 10:00,
                    // 10:20 and 12:00 become 10:00, 11:00 and 12:00: 10:20 is only 1200 s after
                    // 10:00, and 12:00 is exactly 3600 s after 11:00, so it stays.
                    if((not.GetFireDate() - mayNotifcationBeSendDateTime).TotalSeconds < CooldownBetweenNotifications)
                    {
                        not.SetFireData(mayNotifcationBeSendDateTime.AddSeconds(CooldownBetweenNotifications));
                    }
                }

                not.Schedule(localIDCounter);
                // The next reminder is measured against this reminder's possibly shifted time, not
                // against its original time.
                mayNotifcationBeSendDateTime = not.GetFireDate();
            }
        }

        private void SetUpSpecialNotifications()
        {
            // Special reminders are never limited by the priority window, even when the package
            // passes ended while the flag was still true.
            CheckForTimePriority = false;
            SetUpCalendarNotifications();
            SetUpCalendarEndDayNotifications();
            SetUpConciergeReadyToBeCollectedOrderNotification();
            SetUpWaveCompleteRewardReadyNotification();
            SetNewFeatureUnlockNotification();
            SetUpMeachineEndBuildingOnSpecificLevels(7, 10);
            SetUpPremiumClientTimeLeftNotification();
            SetUpPremiumClientArriveNotification();
            SetUpComeBackPushesOnLevels();
        }
        /// <summary>
        /// This package considers build time and time to start remind date
        /// </summary>
        private void SetUpPackage()
        {
            SetUpBuildEndNotifications();
            SetUpConciergeReadyToBeSendOrderNotification();
            SetUpAllProductionsEndedNotifications();
            SetUpAllFieldFinishedNotification();
            SetUpStoryNotification();
            SetUpGuestNotification();
            SetUpAdGuyOfferNotification();
        }

        private void SetUpWaveCompleteRewardReadyNotification()
        {
            // The reminder is timed 60 seconds after now, and SetNotification can still move it
            // later to meet the notification's own cooldown.
            int delayInSec = 60; //hence players need some time to take new client after the should be 60 sec delay between close and open app. otherwise player get confused
            if(VisitingController.Instance.IsVisiting)
            {
                return;
            }
            List<DiagRoomType> typesWithRewardAvailable = ReferenceHolder.Get().clientWaveController.GetAllTreatmentRoomsWithRewardAvailable();
            // Only the first room type in the returned list is named in the reminder, even when
            // several rooms have a reward ready.
            if(typesWithRewardAvailable != null && typesWithRewardAvailable.Count > 0)
            {
                DiagRoomType typeWithRewardAvailable = typesWithRewardAvailable.First();
                string room = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomNameType(typeWithRewardAvailable);
                SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddSeconds(delayInSec), ExternalRoomEndBuildLocalNotification.Type.ClientWaveCompleted, I2.Loc.ScriptLocalization.Get(room), null), false);
            }
        }

        private void SetUpCalendarEndDayNotifications()
        {
            int remindHour = BundleManager.GetCalendarEndDayPushHour();
            // The DateTime constructor throws if the configured hour is outside 0 to 23. This line
            // runs before the level check, so it applies at every level.
            DateTime calendarNotifDate = new DateTime(now.Year, now.Month, now.Day, remindHour, 0, 0);

            if(GameState.Get().actualLevel < 3)
            {
                return;
            }

            bool reward = CalendarController.Instance.IsRewardToClaim();
            //in this case reminder time is in past or day is over, so current reminder date is not actual
            if(now >= calendarNotifDate || !reward)
            {
                calendarNotifDate = calendarNotifDate.AddDays(1);
            }

            SetNotification(new ExternalRoomEndBuildLocalNotification(calendarNotifDate, ExternalRoomEndBuildLocalNotification.Type.CalendarEnd), false);
        }

        private void SetUpCalendarNotifications()
        {
            int remindHour = BundleManager.GetCalendarPushHour();
            // The DateTime constructor throws if the configured hour is outside 0 to 23, and this
            // happens before the level check.
            DateTime calendarNotifDate = new DateTime(now.Year, now.Month, now.Day, remindHour, 0, 0);

            if(GameState.Get().actualLevel < 3)
            {
                return;
            }

            bool reward = CalendarController.Instance.IsRewardToClaim();
            //in this case reminder time is in past or day is over, so current reminder date is not actual
            if(now >= calendarNotifDate || !reward)
            {
                calendarNotifDate = calendarNotifDate.AddDays(1);
            }

            SetNotification(new ExternalRoomEndBuildLocalNotification(calendarNotifDate, ExternalRoomEndBuildLocalNotification.Type.Calendar), false);
        }

        private void SetUpConciergeReadyToBeSendOrderNotification()
        {
            if(TutorialConditions_MBF.ShowConciergeButton())
            {
                if(ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState() ==
                    ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder)
                {
                    // This is a fixed delay of six minutes. The reminder uses the default
                    // breakProcess, so it counts toward the package limit.
                    SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddMinutes(6),
                        ExternalRoomEndBuildLocalNotification.Type.ConciergeReadyToBeSend));
                }
            }
        }

        private void SetUpConciergeReadyToBeCollectedOrderNotification()
        {
            if(TutorialConditions_MBF.ShowConciergeButton())
            {
                switch(ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState())
                {
                    case ConciergeServiceController.ConciergeServiceOrderState.InProgress:
                        // The concierge reminder for an order in progress fires when the order
                        // finishes, using the controller's remaining time in seconds.
                        SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddSeconds(
                            ReferenceHolder.Get().conciergeServiceController.GetTimeTillServiceOrderWillBeFinished()),
                            ExternalRoomEndBuildLocalNotification.Type.ConciergeReadyToBeCollected), false);
                        break;

                    case ConciergeServiceController.ConciergeServiceOrderState.ReadyToCollect:
                        // An order that is already ready to collect gets a fixed six-minute nudge.
                        // Any other state adds nothing.
                        SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddMinutes(6),
                            ExternalRoomEndBuildLocalNotification.Type.ConciergeReadyToBeCollected), false);
                        break;
                }
            }
        }

        private void SetUpAllFieldFinishedNotification()
        {
            List<ProbeTable> probeTableOnMap = HospitalAreasMapController.Map.allProbeTableOnMap;
            if(probeTableOnMap == null) return;
            float longestProduction = 0;
            // Only tables that are currently producing count. The largest remaining time among
            // them becomes the fire delay, so the reminder marks when the last one finishes.
            foreach(ProbeTable table in probeTableOnMap)
            {
                if(table.producedElixir != null && table.ProductionTimeLeft > longestProduction)
                {
                    longestProduction = table.ProductionTimeLeft;
                }
            }

            // A result of zero means no table is producing, so no reminder is added.
            if(longestProduction != 0)
            {
                SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddSeconds(longestProduction), ExternalRoomEndBuildLocalNotification.Type.Plantation));
            }
        }

        private void SetUpStoryNotification()
        {
            bool hasChapterIsReadyToBeStarted = false;
            // The search runs only while the player can still open another chapter. It stops at
            // the first chapter in its Intro state whose character's diagnostic room exists.
            if(StorySynchronizer.Instance.GetAllOpenedChaptersAmount() < StoryController.MAX_OPENED_CHAPTER_AMOUNT)
            {
                var sortedChaptersList = ReferenceHolder.Get().storyController.GetSortedChapters();
                foreach(var sortedChapters in sortedChaptersList)
                {
                    foreach(var chapter in sortedChapters)
                    {
                        var state = chapter.GetCurrentChapterState();
                        if(state == StoryChapterState.StoryChapterStateType.Intro
                            && HospitalDataHolder.Instance.isDiagRoomExist(chapter.ChapterCharacterTag))
                        {
                            hasChapterIsReadyToBeStarted = true;
                            // This break only leaves the inner loop. The check after it leaves the
                            // outer loop as well.
                            break;
                        }
                    }

                    if(hasChapterIsReadyToBeStarted)
                    {
                        break;
                    }
                }

            }

            if(hasChapterIsReadyToBeStarted)
            {
                SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddSeconds(30), ExternalRoomEndBuildLocalNotification.Type.StoryReady));
            }
        }

        private void SetUpGuestNotification()
        {
            // The guest reminder is skipped when no production machines have been built.
            if(HospitalDataHolder.Instance.BuiltProductionMachines.Count == 0)
            {
                return;
            }

            float longestDiagDurationLeft = 0;
            foreach(KeyValuePair<DiagRoomType, List<DiagnosticRoom>> kvp in HospitalDataHolder.Instance.diagRooms)
            {
                foreach(var room in kvp.Value)
                {
                    if(room.currentPatient != null)
                    {
                        // The remaining treatment time is the total treatment time for this room
                        // minus the time already spent diagnosing. The largest value across all
                        // occupied rooms is used, so the reminder marks when the last treatment
                        // ends.
                        var treatTimeLeft = room.currentPatient.GetHospitalCharacterInfo().GetTotalTreatTime(room) - room.currentPatient.GetCurrentDiagnoseTime();

                        if(treatTimeLeft > longestDiagDurationLeft)
                        {
                            longestDiagDurationLeft = treatTimeLeft;
                        }
                    }
                }
            }

            if(longestDiagDurationLeft == 0)
            {
                return;//no patient in rooms
            }

            SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddSeconds(longestDiagDurationLeft), ExternalRoomEndBuildLocalNotification.Type.AllTreatmentsComplete));
        }

        private void SetUpMeachineEndBuildingOnSpecificLevels(int startLevel, int endLevel)
        {
            // The level range is inclusive at both ends. For example, HasRequiredLevel(7, 10) is
            // true at levels 7 through 10.
            if(!HasRequiredLevel(startLevel, endLevel))
            {
                return;
            }

            MedicineProductionMachine[] machineess = FindObjectsOfType<MedicineProductionMachine>().ToList().ToArray();
            foreach(MedicineProductionMachine machine in machineess)
            {
                // Every machine still being built gets its own reminder at now plus BuildStartTime
                // seconds. Duplicate checks are off, so several reminders of the same id can be
                // queued.
                if(machine.state == RotatableObject.State.building)
                {
                    DateTime fireDate = now.AddSeconds(machine.BuildStartTime);
                    name = I2.Loc.ScriptLocalization.Get(machine.GetRoomInfo().ShopTitle);
                    SetNotification(new BuildEndLocalNotification(fireDate, name, machine), false, false);
                }
            }
        }

        private bool HasRequiredLevel(int startLevel, int endLevel)
        {
            return !(startLevel > GameState.Get().actualLevel || GameState.Get().actualLevel > endLevel);
        }

        private void SetUpBuildEndNotifications()
        {
            // This flag makes the first building in the loop set the date even before any
            // comparison has happened.
            bool hasData = false;
            DateTime date = now;
            RotatableObject building = null;
            string roomName = string.Empty;

            RotatableObject[] buildings = FindObjectsOfType<RotatableObject>().ToList().ToArray();
            foreach(RotatableObject build in buildings)
            {
                // Bridges are left out, and so are production machines at levels 7 to 10, because
                // SetUpMeachineEndBuildingOnSpecificLevels already adds one reminder for each of
                // those.
                if(build.state == RotatableObject.State.building && build.Tag != "bridge") //bridge building end do not make sence since plaer already no in area where it dissapper
                {
                    if(build is MedicineProductionMachine && HasRequiredLevel(7,10))
                    {
                        continue;
                    }

                    DateTime fireDate = now.AddSeconds(build.BuildStartTime);
                    // The earliest finishing building wins, and only that one gets a reminder.
                    if(!hasData || date > fireDate)
                    {
                        hasData = true;
                        date = fireDate;
                        roomName = I2.Loc.ScriptLocalization.Get(build.GetRoomInfo().ShopTitle);
                        building = build;
                    }
                }
            }

            if(hasData)
            {
                SetNotification(new BuildEndLocalNotification(date, roomName, building));
            }
        }

        /// <summary>
        /// Sets the up all productions ended notifications. Make sure that device time not changed
        /// </summary>
        private void SetUpAllProductionsEndedNotifications()
        {
            bool hasAnyMachineInProduction = false;
            // The date starts at now and only moves forward, so the loop ends up with the latest
            // end time among the machines that are producing.
            DateTime date = now; //no notification if all productions are not working now

            MedicineProductionMachine[] productionMachines = FindObjectsOfType<MedicineProductionMachine>().ToList().ToArray();
            foreach(MedicineProductionMachine machine in productionMachines)
            {
                if(machine.IsProducing() == true)
                {
                    hasAnyMachineInProduction = true;
                    DateTime mDate = now.AddSeconds(machine.GetTimeToEndProduction());
                    if(date < mDate)
                    {
                        date = mDate;
                    }
                }
            }

            if(hasAnyMachineInProduction)
            {
                // The reminder is added only if at least one machine is producing, and it fires
                // when the last one finishes.
                SetNotification(new AllProductionsEndLocalNotification(date));
            }
        }

        private void SetUpExternalRoomBuildEndedNotification(ExternalRoom room)
        {
            // A reminder is made only for a room in the renewing state. It fires when the
            // renovation's remaining time runs out.
            if(room.ExternalHouseState == ExternalRoom.EExternalHouseState.renewing)
            {
                SetNotification(new BuildEndLocalNotification(now.AddSeconds(room.GetTimeToEndRenovation()), I2.Loc.ScriptLocalization.Get(room.roomInfo.roomName)));
            }
        }

        private void SetUpComeBackPushesOnLevels()
        {    
            //if user will not return in the game after 23:59, than by reopening of app he or she will not recieve specified for some lvls pushes
            if (comebackLevelsPushes.Contains(GameState.Get().actualLevel))
            {
                // This adds one reminder for each hour offset. With the offsets 1, 3, 6 and 12,
                // that makes four reminders. Duplicate checks are off because all of them share
                // the same type.
                for (int i=0; i<comebackHoursForLevelPushes.Count; i++)
                {
                    SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddHours(comebackHoursForLevelPushes[i]), ExternalRoomEndBuildLocalNotification.Type.Level), false, false);
                }
            }
        }

        private void SetUpLevelNotification()
        {
            // Without loaded data there are no flags to check, so no XP-band reminders are added.
            if (data != null)
            {
                // The bands cover fixed XP ranges within levels 6 and 7. For example, level 6 with
                // 75 XP matches only the second band.
                SetUpLevelNotification(6, 0, 50, data.Level6Part1NotificationSend, delegate { data.Level6Part1NotificationSend = true; });
                SetUpLevelNotification(6, 51, 100, data.Level6Part2NotificationSend, delegate { data.Level6Part2NotificationSend = true; });
                SetUpLevelNotification(6, 101, 220, data.Level6Part3NotificationSend, delegate { data.Level6Part3NotificationSend = true; });

                SetUpLevelNotification(7, 0, 50, data.Level7Part1NotificationSend, delegate { data.Level7Part1NotificationSend = true; });
                SetUpLevelNotification(7, 51, 100, data.Level7Part2NotificationSend, delegate { data.Level7Part2NotificationSend = true; });
                SetUpLevelNotification(7, 101, 220, data.Level7Part3NotificationSend, delegate { data.Level7Part3NotificationSend = true; });
                SetUpLevelNotification(7, 221, 350, data.Level7Part4NotificationSend, delegate { data.Level7Part4NotificationSend = true; });
            }
        }

        private void SetUpLevelNotification(int targetLevel, int minExp, int maxExp, bool notificationAlreadySend, OnSuccess onSuccess)
        {
            if (!notificationAlreadySend &&
                GameState.Get().actualLevel == targetLevel &&
                GameState.Get().ExperienceAmount >= minExp &&
                GameState.Get().ExperienceAmount <= maxExp)
            {
                // The flag is marked before SetNotification runs, so the band counts as used even
                // if group, silent-hour or duplicate filtering then drops the reminder.
                if (onSuccess != null)
                {
                    onSuccess();
                }
                //if expirians is in range, set new notification to enter the game during x seconds
                SetNotification(new ExternalRoomEndBuildLocalNotification(now.AddMinutes(targetLevel == 6 ? LVL_6_GENERIC_PUSH_OFFSET_DURATION_IN_MINUETS : LVL_7_GENERIC_PUSH_OFFSET_DURATION_IN_MINUETS),
                    ExternalRoomEndBuildLocalNotification.Type.Level));
            }
        }

        private void SetUpObstacleAdNotification()
        {
            if(GameState.Get().actualLevel < AlgorithmHolder.GetUnlockLevelForAd())
            {
                return;
            }

            int bushCureCount = GameState.Get().GetCureCount(MyBeautyFactory.SpecialItemsHelper.GetObstacleRemovalTool(ObstacleType.bush));
            int rockCureCount = GameState.Get().GetCureCount(MyBeautyFactory.SpecialItemsHelper.GetObstacleRemovalTool(ObstacleType.rock));
            int treeCureCount = GameState.Get().GetCureCount(MyBeautyFactory.SpecialItemsHelper.GetObstacleRemovalTool(ObstacleType.tree));
            // No reminder is needed when the player already owns a removal tool for all three
            // obstacle types.
            if(bushCureCount > 0 && rockCureCount > 0 && treeCureCount > 0)
            {
                return;
            }

            long nextAdDate = AdsController.instance.GetNextAdDate(AdsController.AdType.rewarded_ad_obstacle);
            long unixTime = ServerTime.UnixTime(DateTime.UtcNow);
            // The difference is used as seconds until the next rewarded obstacle ad is available.
            // It can be negative if that time has already passed.
            long difference = nextAdDate - unixTime;

            if(!AdsController.instance.IsAdOnDailyLimit(AdsController.AdType.rewarded_ad_obstacle))
            {
                  // The fire time is never earlier than 60 seconds from now. For example, a
                  // difference of 300 gives 300, and a difference of -50 gives 60.
                  SetNotification(new RemoveObstacleForAdLocalNotification(now.AddSeconds(Math.Max(60L, difference))));
            }
        }

        private void SetUpAdGuyOfferNotification()
        {
            // The cast to int drops any fraction of a second. A cooldown that has ended or is zero
            // adds no reminder.
            int differenceSec = (int) ReferenceHolder.Get().adGuyOfferController.TimeTillCooldownEnd;
            if(differenceSec > 0)
            {
                SetNotification(new AdGuyOfferLocalNotification(now.AddSeconds(differenceSec)));
            }
        }

        private void SetNewFeatureUnlockNotification()
        {
            if(VisitingController.Instance.IsVisiting)
            {
                return;
            }

            List<StaticInteractableObject> locks = FindObjectsOfType<StaticInteractableObject>().ToList();
            List<StaticInteractableObject> locksWithBuildTimeLeft
                = (from x in locks where ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(x.GetLockedFeatureType()) == UnlockableData.FeatureStatus.unlocking orderby x.GetBuildTimeLeft() select x).ToList();
            if(locksWithBuildTimeLeft.Count > 0 && locksWithBuildTimeLeft[0] != null)
            {
                // Feature types that have no case of their own below keep this literal text as the
                // name inserted into the message.
                string locName = "NEW_FEATURE_TITLE";
                switch(locksWithBuildTimeLeft[0].GetLockedFeatureType())
                {
                    case MyBeautyFactory.LockedFeature.beautique:
                        break;
                    case MyBeautyFactory.LockedFeature.clayZone:
                        locName = I2.Loc.ScriptLocalization.Get("CLAY_CLIFF_AREA");
                        break;
                    case MyBeautyFactory.LockedFeature.cosmeticStore:
                        break;
                    case MyBeautyFactory.LockedFeature.globalEvent:
                        break;
                    case MyBeautyFactory.LockedFeature.saltZone:
                        locName = I2.Loc.ScriptLocalization.Get("SEA_SALT");
                        break;
                    case MyBeautyFactory.LockedFeature.vip:
                        break;
                    case MyBeautyFactory.LockedFeature.yogaBeach:
                        break;
                    case MyBeautyFactory.LockedFeature.grandHotel:
                        break;
                    case MyBeautyFactory.LockedFeature.university:
                        break;
                    case MyBeautyFactory.LockedFeature.orchard:
                        locName = I2.Loc.ScriptLocalization.Get("ORCHARD_AREA");
                        break;
                    case MyBeautyFactory.LockedFeature.relaxRoom:
                        break;
                    case MyBeautyFactory.LockedFeature.bridge:
                        locName = I2.Loc.ScriptLocalization.Get("BRIDGE");
                        break;
                    case MyBeautyFactory.LockedFeature.concierge:
                        locName = I2.Loc.ScriptLocalization.Get("CONCIERGE");
                        break;
                }

                SetNotification(new NewFeatureUnlockLocalNotification(now.AddSeconds(locksWithBuildTimeLeft[0].GetBuildTimeLeft()),
                    string.Format(I2.Loc.ScriptLocalization.Get("push_notifications/PUSH_BUILDING_READY_3"), locName)), false);
            }
        }

        private void SetUpPremiumClientTimeLeftNotification()
        {
            // The value int.MaxValue means no candidate yet. The smallest delay across all rooms
            // wins.
            int bestActicationTime = int.MaxValue;
            HospitalRoom[] rooms = FindObjectsOfType<HospitalRoom>().ToList().ToArray();

            foreach(HospitalRoom room in rooms)
            {
                if(room != null && room.state != RotatableObject.State.building && room.patientList != null && room.patientList.Count > 0)
                {
                    // Only the first patient in each room is considered.
                    IHospitalPatient patient = room.patientList.ElementAt(0);
                    if (patient != null)
                    {
                        HospitalCharacterInfo info = patient.GetHospitalCharacterInfo();
                        if (info != null)
                        {
                            float discardTimeLeft = info.AutoDiscardTimeLeft;
                            if(discardTimeLeft > 0)
                            {
                                // The badge becomes active once the remaining discard time drops
                                // to this share of the full discard time. For example, with a time
                                // of 600 and a share of 0.25, the threshold is 150, so 400 s left
                                // gives 250 s until the badge.
                                float percent = info.AutoDiscardTime * AlgorithmHolder.GetRelaxRoomBadgeTimePercentToActivate();
                                float resultTimeTilActivatingBadge = Mathf.Max(discardTimeLeft - percent, 0f);
                                if(resultTimeTilActivatingBadge < bestActicationTime)
                                {
                                    bestActicationTime = (int)resultTimeTilActivatingBadge;
                                }
                            }
                        }
                    }
                }
            }

            if(bestActicationTime != int.MaxValue)
            {
                SetNotification(new PremiumClientTimeLeftLocalNotification(now.AddSeconds(bestActicationTime)), false);
            }
        }

        private void SetUpPremiumClientArriveNotification()
        {
            // This is the smallest estimated number of seconds until any room gets a new client.
            // It starts at int.MaxValue, which means no estimate yet.
            int bestArivalTime = int.MaxValue;
            HospitalRoom[] rooms = FindObjectsOfType<HospitalRoom>().ToList().ToArray();

            foreach(HospitalRoom room in rooms)
            {
                if(room != null && room.state != RotatableObject.State.building)
                {
                    int clientSpawnDelayForRoomWhenDiscarded = AlgorithmHolder.GetWaitForClientTimeSpawnWhenDiscarded(room.Tag, GameState.Get().actualLevel);
                    int clientSpawnDelayForRoomWhenCompleted = AlgorithmHolder.GetWaitForClientTimeSpawnWhenCompleted(room.Tag, GameState.Get().actualLevel);
                    int timeToSpawnClient = room.GetTimeToNextClientSpawn();
                    // A pending spawn timer counts only when it is positive.
                    if(timeToSpawnClient < bestArivalTime && timeToSpawnClient > 0)
                    {
                        bestArivalTime = timeToSpawnClient;//this value we will change while pateinet arrive
                    }

                    if(bestArivalTime < clientSpawnDelayForRoomWhenDiscarded || bestArivalTime < clientSpawnDelayForRoomWhenCompleted)
                    {
                        // This break ends the loop over all rooms, so the rooms after this one are
                        // not examined once the best time is below either of this room's spawn
                        // delays.
                        break;//no way that there is some clients in queue who will dischard/complete room faster that new one
                    }

                    if(room.patientList != null && room.patientList.Count > 0)
                    {
                        IHospitalPatient patient = room.patientList.ElementAt(0);
                        if(patient != null)
                        {
                            IDiagnosePatient iDiagnosePatient = patient.GetAI().GetComponent<IDiagnosePatient>();

                            // Patients who are already going home are ignored.
                            if(iDiagnosePatient != null && ((patient.GetState() is HospitalPatientGoHomeState) == false))
                            {
                                HospitalCharacterInfo info = iDiagnosePatient.GetHospitalCharacterInfo();
                                if(info != null)
                                {
                                    float autoDisloacteTime = info.AutoDiscardTime;
                                    DiagRoomType RoomDiagType = DiagRoomType.Default;
                                    LinkedList<IDiagnosePatient> roomQueue = HospitalDataHolder.Instance.ReturnPatientQueue(iDiagnosePatient, out RoomDiagType);
                                    // Without a usable queue, or for a pack that can be
                                    // auto-discarded, the estimate assumes the patient stays for
                                    // the full discard time and the discard spawn delay follows.
                                    if(roomQueue == null || RoomDiagType == DiagRoomType.Default || (info.BeautyPack != null && info.BeautyPack.CouldBeAutoDiscardedFromHospitalRoomEmulateTime()))
                                    {
                                        autoDisloacteTime += clientSpawnDelayForRoomWhenDiscarded;
                                        if(autoDisloacteTime < bestArivalTime)
                                        {
                                            bestArivalTime = (int)autoDisloacteTime;
                                        }
                                    }
                                    else
                                    {
                                        float wastedTime = 0;
                                        foreach(IDiagnosePatient iPatient in roomQueue)
                                        {
                                            if(iPatient != null)
                                            {
                                                float currentDiagTime = iPatient.GetCurrentDiagnoseTime();
                                                float maxTreatTime = iPatient.GetHospitalCharacterInfo().GetTotalTreatTime(RoomDiagType);
                                                float remainTime = Mathf.Max(maxTreatTime - currentDiagTime, 0);

                                                // Each patient listed before this one in the queue
                                                // uses up its remaining treatment time from the
                                                // discard budget. If the budget reaches zero, this
                                                // patient is discarded first, and the leftover (zero
                                                // or negative) plus the discard delay gives the
                                                // arrival time.
                                                if(iPatient != iDiagnosePatient)
                                                {
                                                    autoDisloacteTime -= remainTime;
                                                    wastedTime = remainTime;
                                                    if(autoDisloacteTime <= 0)
                                                    {
                                                        autoDisloacteTime += clientSpawnDelayForRoomWhenDiscarded;
                                                        if(autoDisloacteTime < bestArivalTime)
                                                        {
                                                            bestArivalTime = (int)autoDisloacteTime;
                                                        }
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // When its own remaining treatment is longer than
                                                    // the budget left, the patient is discarded before
                                                    // finishing, so only the discard spawn delay is
                                                    // counted.
                                                    if(remainTime > autoDisloacteTime)
                                                    {
                                                        int optionA = clientSpawnDelayForRoomWhenDiscarded;
                                                        if(optionA < bestArivalTime)
                                                        {
                                                            bestArivalTime = optionA;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the patient finishes with spare time,
                                                        // and that spare time is taken off the completion
                                                        // delay. For example, a budget of 300 minus 100 for
                                                        // the patient ahead leaves 200. With 50 s of own
                                                        // treatment, the spare time is 150, and a completion
                                                        // delay of 400 gives 250.
                                                        int patientAllDiagTime = (int)Mathf.Max(autoDisloacteTime - remainTime, 0);
                                                        int optionB = clientSpawnDelayForRoomWhenCompleted - patientAllDiagTime;
                                                        if(optionB < bestArivalTime)
                                                        {
                                                            bestArivalTime = optionB;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (bestArivalTime != int.MaxValue)
            {
                SetNotification(new PremiumClientArrivedLocalNotification(now.AddSeconds(bestArivalTime)), false);
            }
        }

        /// <summary>
        /// Loads notification data from string
        /// </summary>
        public void LoadFromString(string data)
        {
            // Null or empty input yields a default object with every flag false. Otherwise the
            // JSON fields overwrite those defaults.
            this.data = (string.IsNullOrEmpty(data) ? new NotificationData() : JsonUtility.FromJson<NotificationData>(data));
        }

        /// <summary>
        /// Stores to string
        /// </summary>
        public string SaveToString()
        {
            // When nothing has been loaded yet, a default object is written, so the returned JSON
            // always describes every flag.
            return JsonUtility.ToJson(data == null ? new NotificationData() : data);
        }

        /// <summary>
        /// We need this method to break setting up process when we get some event from other place in the game
        /// </summary>
        private void BreakProcess()
        {
            // The exception unwinds through SetUpPackage and SetUp and is caught in
            // SetUpNotifications or Test. Any reminders already added stay in the list.
            throw new LocalNotificationException();
        }

        public void SetNotification(LocalNotification localNotification, bool breakProcess = true, bool checkTypeConstraints = true)
        {
            NotificationGroup group = notificationGroups.GetGroupByType(localNotification.GetGroup());

            // A notification with no matching group is dropped only when every group is switched
            // off.
            if(group == null)
            {
                if(IsAllNotificationsOff())
                {
                    return; // all notification are off
                }
            }
            else if(!group.AllowNotificationSend)
            {
                return; // group off duo to settings
            }

            int minCooldown = localNotification.getCooldown();
            // This pushes the fire time out to at least the notification's own cooldown in minutes
            // from now. For example, a cooldown of 10 moves a reminder due in 2 minutes to 10
            // minutes.
            if((localNotification.GetFireDate() - now).TotalSeconds < minCooldown * 60)
            {
                localNotification.SetFireData(now.AddMinutes(minCooldown));
            }

            if(SilentZoneOn)
            {
                TimeSpan val = localNotification.GetFireDate().TimeOfDay;
                // With the default window, a reminder at 23:30 matches the start bound and one at
                // 03:00 matches the end bound, so both are dropped, while one at 12:00 is kept.
                if(val >= SilentStartTime || val <= SilentEndTime)
                {
                    return;
                }
            }

            if(CheckForTimePriority)
            {
                //if it is time priority package than check if notification take place in day range
                if((localNotification.GetFireDate() - now).TotalSeconds > PRIORITY_DURATION_IN_MINUTES * 60)
                {
                    return;
                }
            }

            // Duplicates are matched by GetId, so the first notification added for an id wins and
            // later ones are skipped.
            if(checkTypeConstraints && IsNotificationOfTypeAlreadyAdded(localNotification))
            {
                return;
            }

            NotificationCounter++;
            notificationsToSchedule.Add(localNotification);

            // The counter only grows when a notification is actually added, so rejected
            // notifications never trigger the early stop.
            if(breakProcess && NotificationCounter >= MaxNotificationsCount)
            {
                BreakProcess();
            }
        }

        public void SetAllNotifications()
        {
            // Nothing is scheduled or cancelled while visiting another player or before the home
            // map has loaded.
            if(VisitingController.Instance.IsVisiting)
            { return; }

            if(!HospitalAreasMapController.HomeMapLoaded)
            {
                return;
            }

            // Cancelling first means the freshly built list replaces everything that was scheduled
            // before.
            RemoveNotifications();
            SetUpNotifications();
            NotificationCustomPlugin.SaveValues(); //to prevent loosing data
        }

        bool IsNotificationOfTypeAlreadyAdded(LocalNotification notif)
        {
            if(notificationsToSchedule == null)
            {
                return false;
            }

            foreach(LocalNotification not in notificationsToSchedule)
            {
                if(notif.GetId().Equals(not.GetId()))
                {
                    return true;
                }
            }
            return false;
        }

        void ReportShownLocalNotifications()
        {
        }

        public void RemoveNotifications()
        {
            NotificationCustomPlugin.CancelAllScheduledNotifications();
        }

        public void SendTestNotificationBubbleBoy()
        {
            // The test reminders skip SetNotification, so group settings, cooldown and silent
            // hours do not apply. They fire 15 seconds later with id 0.
            LocalNotification localNotification = new ExternalRoomEndBuildLocalNotification(DateTime.Now.AddSeconds(15), ExternalRoomEndBuildLocalNotification.Type.BubbleBoyFreeEntry);
            localNotification.Schedule(0);
        }

        public void SendTestNotificationBuilding()
        {
            LocalNotification localNotification = new BuildEndLocalNotification(DateTime.Now.AddSeconds(15), "test room");
            localNotification.Schedule(0);
        }

        public void SendTestNotificationDailyQuest()
        {
            LocalNotification localNotification = new ExternalRoomEndBuildLocalNotification(DateTime.Now.AddSeconds(15), ExternalRoomEndBuildLocalNotification.Type.DailyQuestDayEnding);
            localNotification.Schedule(0);
        }

        public void SendTestNotificationEpidemy()
        {
            LocalNotification localNotification = new ExternalRoomEndBuildLocalNotification(DateTime.Now.AddSeconds(15), ExternalRoomEndBuildLocalNotification.Type.EpidemyEndSoon);
            localNotification.Schedule(0);
        }

        public void SendTestNotificationGameEvent()
        {
        }

        public void SendTestNotificationGarden()
        {
            LocalNotification localNotification = new ExternalRoomEndBuildLocalNotification(DateTime.Now.AddSeconds(15), ExternalRoomEndBuildLocalNotification.Type.Plantation);
            localNotification.Schedule(0);
        }

        public void SendTestNotificationHospital()
        {
            LocalNotification localNotification = new ExternalRoomEndBuildLocalNotification(DateTime.Now.AddSeconds(15), ExternalRoomEndBuildLocalNotification.Type.PatientCuresReady);
            localNotification.Schedule(0);
        }

        public void SendTestNotificationLaboratory()
        {
            LocalNotification localNotification = new AllProductionsEndLocalNotification(DateTime.Now.AddSeconds(15));
            localNotification.Schedule(0);
        }

        public void SendTestNotificationVIP()
        {
            LocalNotification localNotification = new ExternalRoomEndBuildLocalNotification(DateTime.Now.AddSeconds(15), ExternalRoomEndBuildLocalNotification.Type.VIPArraving);
            localNotification.Schedule(0);
        }

        void OnDestroy()
        {
        }

        void OnEnable()
        {
            // The handler is added here and removed in OnDisable, so it is registered once for
            // each enabled period and is not called on a disabled controller.
            Application.quitting += ScheduleOnLeavingGame;
        }

        void OnDisable()
        {
            Application.quitting -= ScheduleOnLeavingGame;
        }

        /// <summary>
        /// Leaving the game schedules the reminders; coming back cancels them, as the player is
        /// in the game again.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                ScheduleOnLeavingGame();
            }
            else
            {
                RemoveNotifications();
            }
        }

        private void ScheduleOnLeavingGame()
        {
            // Any exception from the build, including one thrown by the DateTime constructors, is
            // logged here and goes no further, so quitting and pausing go on normally.
            try
            {
                SetAllNotifications();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
