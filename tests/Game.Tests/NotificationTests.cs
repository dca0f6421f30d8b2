/*
 * Checks local reminders in the running main scene through LocalNotificationController. Each test
 * first starts a build with StartBuildingARoom, which levels the player, grants coins and accepts
 * a FootSpa at a fixed tile, so a building reminder is due. SetAllNotifications then schedules
 * reminders into NotificationCustomPlugin's list, which the tests read back. The settings test
 * switches the Building group off through the real settings toggle before scheduling. The prompt
 * test taps the permission popup's button and watches for the registration failure notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hospital;
using IsoEngine;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Local reminders and their settings in the running main scene: the reminders scheduled on leaving the game,
    /// the groups switched in the settings and the permission prompt, each through the game's own code.
    /// </summary>
    public class NotificationTests
    {
        [Fact]
        public void SetAllNotificationsSchedulesTheBuildEndReminderAndKeepsIt()
        {
            TestGame.StartToMainScene();
            RotatableObject room = StartBuildingARoom();
            // The build's end time is taken right after placing, and the reminder is compared
            // against it.
            DateTime end = DateTime.UtcNow.AddSeconds(room.BuildStartTime);

            LocalNotificationController.Instance.SetAllNotifications();

            // The building's reminder keeps the group's cooldown of 6 minutes; the others follow at least an hour apart.
            NotificationCustomPlugin.ScheduledNotification reminder = NotificationCustomPlugin.ScheduledNotifications.OrderBy(n => n.fireDate).First();
            Assert.StartsWith("push_notifications/PUSH_BUILDING_READY_", reminder.body);
            // Worked example: a build ending in 2 minutes is pushed to now plus 6 minutes, while
            // one ending in 20 minutes fires at its end. The 10 seconds either way absorb the time
            // the test itself takes.
            DateTime expected = end > DateTime.UtcNow.AddMinutes(6) ? end : DateTime.UtcNow.AddMinutes(6);
            Assert.InRange(reminder.fireDate, expected.AddSeconds(-10), expected.AddSeconds(10));
            // Every other scheduled reminder fires at least an hour after the earliest one.
            Assert.All(NotificationCustomPlugin.ScheduledNotifications.Where(n => n != reminder), n => Assert.True(n.fireDate >= reminder.fireDate.AddHours(1)));
            // The schedule is also kept as JSON in PlayerPrefs, and that JSON must hold this
            // reminder's body.
            Assert.Contains(reminder.body, PlayerPrefs.GetString("SCHEDULED_LOCAL_NOTIFICATIONS_JSON"));
        }

        [Fact]
        public void ABuildingGroupSwitchedOffInTheSettingsGetsNoReminder()
        {
            TestGame.StartToMainScene();
            StartBuildingARoom();
            SettingsPopupInitializer settings = UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponent<SettingsPopupInitializer>();
            // The settings are opened through the HUD's button before the categories panel is read
            // and the notifications tab is chosen.
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "settingsButton")); // the HUD's settings button opens them
            SettingsCategoriesPanelUI panel = (SettingsCategoriesPanelUI)TestGame.Field<SettingsPopupController>(settings, "settingsPopup").GetSettingsCategoriesPanel().GetPopup();
            settings.InitializeCategory(SettingsTab.notifications);
            string title = LocalNotificationController.Instance.notificationGroups.GetGroupByType(LocalNotificationController.Group.Building).GetTitle();
            // The Building group's row is found by its label, the group's title, among the toggles
            // of the notifications scroll.
            TogglableButtonUI building = TestGame.Field<List<TogglableButtonUI>>(TestGame.Field<TogglableButtonsLayoutPanelUI>(panel, "notificationsScroll"), "buttons").Single(b => b.data.buttonLabel == title);

            // Clicking the row's Unity toggle switches the group off. The setting is kept in
            // PlayerPrefs, and the read below defaults to 1 so that a missing key would fail.
            TestGame.Field<UnityEngine.UI.Toggle>(TestGame.Field<ToggleUI>(building, "toggle"), "toggle").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            LocalNotificationController.Instance.SetAllNotifications();

            Assert.Equal(0, PlayerPrefs.GetInt("notification_group_Building", 1));
            // Other reminders are still scheduled, so only the Building group was dropped, not
            // scheduling as a whole.
            Assert.NotEmpty(NotificationCustomPlugin.ScheduledNotifications);
            Assert.DoesNotContain(NotificationCustomPlugin.ScheduledNotifications, n => n.body.StartsWith("push_notifications/PUSH_BUILDING_READY_"));
        }

        [Fact]
        public void ThePermissionPromptsContinueAsksForPushRegistration()
        {
            TestGame.StartToMainScene();
            GameState.Get().LevelTo(5, EconomySource.Compromised);
            bool answered = false;
            // The test takes the FailureRegisterToNotifications notification as the sign that
            // registration was attempted.
            NotificationCenter.Instance.FailureRegisterToNotifications.Notification += e => answered = true;
            NotificationsPopupInitializer prompt = UIManager.onGetPanelReference(UiPanel.NotificationsPopup).GetComponent<NotificationsPopupInitializer>();

            // Open receives the registration call as its continue action. The tap below on the
            // popup's single talk button is what runs it.
            prompt.Open(() => LocalNotificationController.Instance.TryRegisterForNotifications());
            Assert.True(UIManager.isPanelOnStack(UiPanel.NotificationsPopup));
            NotificationsPopupController popup = TestGame.Field<NotificationsPopupController>(prompt, "popupController");
            TestGame.Tap(TestGame.Field<ButtonUI2>(popup.GetTalkButtonsPanelManager().GetViews().Single().GetComponent<TalkButtonPanelUI>(), "talkButtonUI"));

            Assert.True(answered);
        }

        /// <summary>
        /// Shared set-up: level 6 and 100000 coins let the FootSpa be bought. The accept callback
        /// is null because the state assert checks the result instead.
        /// </summary>
        static RotatableObject StartBuildingARoom()
        {
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            GameState.Get().LevelTo(6, EconomySource.Compromised);
            GameState.Get().AddResource(ResourceType.Coin, 100000, EconomySource.Compromised, false);
            RotatableObject room = map.GenerateSimpleRotatableItem(map.GetPrefabInfo("FootSpa"), Rotation.North, new Vector2i(90, 70));
            RotatableSimpleController.Active.StopDragging(StopDraggingType.AcceptPosition, null, null);
            Assert.Equal(RotatableObject.State.building, room.state);
            return room;
        }
    }
}
