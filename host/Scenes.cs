// The host's part of the scene files: which root objects each scene holds, as the game's code expects to find them.
using System;
using Hospital;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace GameHost
{
    public static class Scenes
    {
        public const string LoadingScene = "LoadingScene";
        public const string MainScene = "MainScene";

        /// <summary>Registers both scenes; LoadingScene is the one the player starts with.</summary>
        public static void Register()
        {
            SceneManager.Register(LoadingScene, BuildLoadingScene);
            SceneManager.Register(MainScene, BuildMainScene);
        }

        /// <summary>
        /// Sign-in, version check, remote configs, bundle config and the choice of save. The language
        /// object survives scene loads and carries the analytics controller with it, so the configs
        /// requested here are not requested again in the main scene.
        /// </summary>
        static void BuildLoadingScene()
        {
            new GameObject("LanguageManager", typeof(LanguageManager), typeof(DeltaDNAController));
            new GameObject("MasterySystemParser", typeof(MasterySystemParser));
            new GameObject("BuildSettings", typeof(BuildSettings));
            new GameObject("AWSSettings", GameType("Hospital.AWSSettings"));
            new GameObject("TapjoyUnityInit", typeof(TapjoyUnity.Internal.TapjoyUnityInit));
            new GameObject("SplashArtSetter", typeof(SplashArtSetter));
            new GameObject("ConfigDynamoConnector", typeof(ConfigDynamoConnector));
            new GameObject("AccountDynamoConnector", GameType("Hospital.AccountDynamoConnector"));
            new GameObject("CognitoEntry", typeof(CognitoEntry));
            new GameObject("BundleManager", typeof(BundleManager));
            new GameObject("AccountManager", typeof(AccountManager));
            new GameObject("GlobalDataHolder", typeof(GlobalDataHolder));
            new GameObject("LoadingGame", typeof(LoadingGame));
            new GameObject("EventSystem", typeof(EventSystem));
        }

        /// <summary>
        /// The game: the registries, the map, the game state, the UI controllers and the singletons
        /// the code reaches through Get(), Instance or Map. The connectors read with the credentials
        /// carried over from the loading scene. The objects that survive from the loading scene are
        /// listed too, so the scene also starts on its own; their copies remove themselves otherwise.
        /// </summary>
        static void BuildMainScene()
        {
            new GameObject("CognitoEntry", typeof(CognitoEntry));
            new GameObject("BundleManager", typeof(BundleManager));
            new GameObject("AccountManager", typeof(AccountManager));
            new GameObject("GlobalDataHolder", typeof(GlobalDataHolder));

            new GameObject("ReferenceHolder", typeof(ReferenceHolder));
            new GameObject("ResourcesHolder", typeof(ResourcesHolder));
            new GameObject("UIController", typeof(UIController));
            new GameObject("UIController_MBF", typeof(UIController_MBF));
            new GameObject("SoundsController", typeof(SoundsController));
            new GameObject("TutorialController_MBF", typeof(TutorialController_MBF));
            new GameObject("TutorialUIController_MBF", typeof(TutorialUIController_MBF));
            new GameObject("TutorialDatabase_MBF", typeof(TutorialDatabase_MBF));

            Connector(GameType("Hospital.AccountDynamoConnector"));
            Connector(typeof(SaveDynamoConnector));
            Connector(typeof(GiftsDynamoConnector));
            Connector(typeof(GlobalEventDynamoConnector));
            Connector(typeof(InGameFriendsDynamoConnector));
            Connector(typeof(FacebookFriendsDynamoConnector));
            Connector(typeof(DynamicQuestsConnector));
            Connector(typeof(StoryDatabaseConnector));
            Connector(typeof(PersonalFriendCodeConnector));
            Connector(typeof(Hospital.TreatmentRoomHelpRequest.Backend.TreatmentHelpDynamoConnector));
            new GameObject("AWSSynchronizer", typeof(AWSSynchronizer));
            new GameObject("SaveLoadManager", typeof(SaveLoadManager));

            new GameObject("AnalyticsController", typeof(AnalyticsController));
            new GameObject("AdsController", typeof(AdsController));
            new GameObject("MessageController", typeof(MessageController));
            new GameObject("LocalNotificationController", typeof(LocalNotificationController));
            new GameObject("CalendarController", typeof(CalendarController));
            new GameObject("TimeOffersController", typeof(TimeOffersController));
            new GameObject("TimeOfferBadgeController", typeof(TimeOfferBadgeController));
            new GameObject("SellOffsSynchronizer", typeof(SellOffsSynchronizer));
            new GameObject("ResourceManager", typeof(ResourceManager));
            new GameObject("ToolTipController", typeof(MyBeautyFactory.ToolTipController));
            new GameObject("HospitalBedSystem", typeof(HospitalBedSystem));
            new GameObject("VIPDefinitionManager", typeof(VIPDefinitionManager));
            new GameObject("NewlyUnlockedManager", typeof(NewlyUnlockedManager));
            new GameObject("TapjoyButtonManager", typeof(TapjoyButtonManager));
            new GameObject("FakePatientSpawner", typeof(FakePatientSpawner));
            new GameObject("EventSystem", typeof(EventSystem));
        }

        /// <summary>A DynamoDB connector of the main scene: it reads with the credentials of CognitoEntry.</summary>
        static void Connector(Type type)
        {
            GameObject root = new GameObject(type.Name, type);
            ((AWSConnector)root.GetComponent(type)).IsOnMainScene = true;
        }

        /// <summary>A game type the host cannot name because it is internal to the game's assembly.</summary>
        static Type GameType(string fullName)
        {
            Type type = typeof(LoadingGame).Assembly.GetType(fullName, true);
            return type;
        }
    }
}
