// The host's part of the scene files: which root objects each scene holds, as the game's code expects to find them.
using System;
using System.Reflection;
using ScriptableObjectArchitecture;
using UnityEngine;

namespace GameHost
{
    public static class Scenes
    {
        public const string LoadingScene = "LoadingScene";
        public const string MainScene = "MainScene";

        /// <summary>
        /// Sign-in, version check, remote configs, bundle config and the choice of save. The language
        /// object survives scene loads and carries the analytics controller with it, so the configs
        /// requested here are not requested again in the main scene.
        /// </summary>
        static readonly string[][] LoadingRoots =
        {
            new[] { "LanguageManager", "DeltaDNAController" },
            new[] { "MasterySystemParser" },
            new[] { "BuildSettings" },
            new[] { "Hospital.AWSSettings" },
            new[] { "TapjoyUnity.Internal.TapjoyUnityInit" },
            new[] { "SplashArtSetter" },
            new[] { "Hospital.ConfigDynamoConnector" },
            new[] { "Hospital.AccountDynamoConnector" },
            new[] { "Hospital.CognitoEntry" },
            new[] { "BundleManager" },
            new[] { "Hospital.AccountManager" },
            new[] { "GlobalDataHolder" },
            new[] { "AnalyticsController" },
            new[] { "AdsController" },
            new[] { "Hospital.LoadingGame" },
            new[] { "MyBeautyFactory.ToolTipController" },
            new[] { "UnityEngine.EventSystems.EventSystem" },
        };

        /// <summary>
        /// The game: the registries, the map, the game state, the UI controllers and the singletons the code
        /// reaches through Get(), Instance or Map. The objects that survive from the loading scene are listed
        /// too, so the scene also starts on its own; their copies remove themselves otherwise.
        /// </summary>
        static readonly string[][] MainRoots =
        {
            new[] { "Hospital.CognitoEntry" },
            new[] { "BundleManager" },
            new[] { "Hospital.AccountManager" },
            new[] { "GlobalDataHolder" },
            new[] { "AnalyticsController" },
            new[] { "AdsController" },
            new[] { "IAPController" },
            new[] { "TapjoyManager" },
            new[] { "ReferenceHolder" },
            new[] { "ResourcesHolder" },
            new[] { "GameState" },
            new[] { "Hospital.HospitalAreasMapController" },
            new[] { "UIController" },
            new[] { "UIController_MBF" },
            new[] { "SoundsController" },
            new[] { "TutorialController_MBF" },
            new[] { "TutorialUIController_MBF" },
            new[] { "TutorialDatabase_MBF" },
            new[] { "Hospital.AWSSynchronizer" },
            new[] { "Hospital.SaveLoadManager" },
            new[] { "MessageController" },
            new[] { "Hospital.LocalNotificationController" },
            new[] { "CalendarController" },
            new[] { "TimeOffersController" },
            new[] { "TimeOfferBadgeController" },
            new[] { "SellOffsSynchronizer" },
            new[] { "ResourceManager" },
            new[] { "MyBeautyFactory.ToolTipController" },
            new[] { "HospitalBedSystem" },
            new[] { "VIPDefinitionManager" },
            new[] { "NewlyUnlockedManager" },
            new[] { "TapjoyButtonManager", "UnityEngine.UI.Button" },
            new[] { "FakePatientSpawner" },
            new[] { "GiftsMailBoxStandController" },
            new[] { "GiftsMailBoxStandObject" },
            new[] { "Hospital.TreatmentRoomHelpRequest.TreatmentHelpAPI" },
            new[] { "Hospital.FriendsController" },
            new[] { "Hospital.VisitingController" },
            new[] { "BackButtonController" },
            new[] { "ExpAnalyticsController" },
            // The map's locked zones (the concierge and the market stall stand in the map's own fields) and the orchard's patch.
            new[] { "SaltExtraction" },
            new[] { "ClayExtraction" },
            new[] { "OrchardManager" },
            new[] { "MyBeautyFactory.OrchardPatchUnit", "UnityEngine.Collider" },
            new[] { "MyBeautyFactory.YogaBeachZone" },
            new[] { "MyBeautyFactory.BeautyUniversity" },
            new[] { "MyBeautyFactory.VipYaht" },
            new[] { "MyBeautyFactory.Cave", "UnityEngine.Collider" },
            new[] { "UnityEngine.EventSystems.EventSystem" },
            // The map camera: the scene's camera, with the controller that pans and zooms it.
            new[] { "UnityEngine.Camera", "IsoEngine.BaseCameraController" },
        };

        /// <summary>The DynamoDB connectors of the main scene: they read with the credentials of CognitoEntry.</summary>
        static readonly string[] MainConnectors =
        {
            "Hospital.AccountDynamoConnector",
            "Hospital.SaveDynamoConnector",
            "GiftsDynamoConnector",
            "GlobalEventDynamoConnector",
            "Hospital.InGameFriendsDynamoConnector",
            "Hospital.FacebookFriendsDynamoConnector",
            "DynamicQuestsConnector",
            "StoryDatabaseConnector",
            "PersonalFriendCodeConnector",
            "Hospital.TreatmentRoomHelpRequest.Backend.TreatmentHelpDynamoConnector",
            "Hospital.HelpDynamoConnector",
            "Hospital.PharmacyManager",
        };

        /// <summary>Registers both scenes; LoadingScene is the one the player starts with.</summary>
        public static void Register()
        {
            UnityEngine.SceneManagement.SceneManager.Register(LoadingScene, () => Build(LoadingRoots, new string[0], Panels.Loading), Finish);
            UnityEngine.SceneManagement.SceneManager.Register(MainScene, () => Build(MainRoots, MainConnectors, Panels.Main), Finish);
        }

        /// <summary>
        /// Prefab references whose prefab carries a script the code takes from it: the class holding the reference,
        /// the field, the prefab's scripts. The rest of such a prefab is filled blank as any other.
        /// </summary>
        static readonly string[][] PrefabScripts =
        {
            new[] { "MyBeautyFactory.IAPShopUI", "DiamondLayoutModulePrefab", "DiamondIAPShopLayoutModule" },
            new[] { "MyBeautyFactory.IAPShopUI", "CoinLayoutModulePrefab", "CoinIAPShopLayoutModule" },
            new[] { "CharacterGenerator.NewCharacterCreator", "_femalePatientPrefab", "HospitalCharacterInfo", "CharacterGenerator.CharacterBodyPartsManager", "UnityEngine.Animator" },
            new[] { "CharacterGenerator.NewCharacterCreator", "_malePatientPrefab", "HospitalCharacterInfo", "CharacterGenerator.CharacterBodyPartsManager", "UnityEngine.Animator" },
            new[] { "ResourcesHolder", "FemaleCustomerAvatar", "CustomerAvatarController", "CustomerAvatarUI" },
            new[] { "ResourcesHolder", "MaleCustomerAvatar", "CustomerAvatarController", "CustomerAvatarUI" },
            new[] { "ResourcesHolder", "wisePrefab", "MireTra.StaffAvatarUI" },
            new[] { "ResourcesHolder", "bordersPrefab", "Borders" },
            new[] { "ToolTipFactory", "DefaultToolTipPrefab", "DefaultToolTipUI" },
            new[] { "UIController", "buildingHoverPrefab", "SimpleUI.BuildingHover" },
            new[] { "UIController", "unlockFeatureHoverPrefab", "SimpleUI.UnlockFeatureHover" },
            new[] { "UIController", "removeObstacleHover", "Hospital.RemoveObstacleHover" },
            new[] { "Hospital.RemoveObstacleHover", "removableHoverElementPrefab", "Hospital.RemoveHoverElement" },
            new[] { "UIController", "floraProductionHoverPrefabNew", "Hospital.FloraProductionHoverNew" },
            new[] { "Hospital.FloraProductionHoverNew", "floraHoverElementPrefab", "FloraHoverElement" },
            new[] { "Hospital.FloraProductionHoverNew", "floraToolPrefab", "Hospital.FloraDraggableMiniature" },
            new[] { "MyBeautyFactory.ProductionInitializer", "miniaturePrefab", "UnityEngine.UI.Image", "Hospital.ProductionDraggableMiniature" },
            new[] { "MyBeautyFactory.ServiceHoverInitializer", "serviceHoverDragableMiniature", "MyBeautyFactory.ServiceHoverDragableMiniature" },
            new[] { "MyBeautyFactory.EnhancedTreatmentShelfInitializer", "miniaturePrefab", "UnityEngine.UI.Image", "MyBeautyFactory.EnhancedOfferDragableMiniature" },
            new[] { "MyBeautyFactory.StaffPortraitUI", "taskBadgePrefab", "MyBeautyFactory.TaskBadgeController", "UnityEngine.Animator" },
        };

        /// <summary>After the scene's references are wired, the prefabs' own child objects are put in.</summary>
        static void Finish(GameObject[] roots)
        {
            foreach (GameObject root in roots) PutPrefabs(root);
            foreach (GameObject root in roots) Prefabs.Fill(root);
            // The filling made blank objects for references; those may hold such prefab references of their own.
            foreach (GameObject root in roots)
            {
                foreach (GameObject prefab in PutPrefabs(root)) Prefabs.Fill(prefab);
            }
            foreach (GameObject root in roots) Harbour.Place(root);
            foreach (GameObject root in roots) Boxes.Place(root);
            foreach (GameObject root in roots) Pose(root.GetComponent<IsoEngine.BaseCameraController>());
        }

        /// <summary>
        /// The map camera's pose in the scene: an orthographic view looking down at the ground at 45 degrees from the
        /// south-west (the angle the code's "towards the camera" offsets, (-5, 5 * sqrt 2, -5), and the tutorial's arrow take),
        /// centred on the middle of the 128-tile map (invented: the tutorial's steps move it where they want it).
        /// </summary>
        static void Pose(IsoEngine.BaseCameraController controller)
        {
            if (controller == null) return;
            controller.GetComponent<Camera>().orthographic = true;
            controller.transform.rotation = Quaternion.Euler(45f, 45f, 0f);
            controller.transform.position = new Vector3(64f, 0f, 64f) - controller.transform.forward * 50f;
        }

        /// <summary>Puts the scripts on each such prefab (a blank one made where the reference is empty); answers the prefabs that took scripts.</summary>
        static System.Collections.Generic.List<GameObject> PutPrefabs(GameObject root)
        {
            System.Collections.Generic.List<GameObject> changed = new System.Collections.Generic.List<GameObject>();
            foreach (string[] row in PrefabScripts)
            {
                Type owner = Find(row[0]);
                FieldInfo field = owner == null ? null : owner.GetField(row[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null) continue;
                foreach (Component component in root.GetComponentsInChildren<Component>(true))
                {
                    if (!owner.IsInstanceOfType(component)) continue;
                    // The reference is the prefab's object, or (for a script-typed field) the prefab's script.
                    Component held = field.GetValue(component) as Component;
                    GameObject prefab = held != null ? held.gameObject : field.GetValue(component) as GameObject;
                    if (prefab == null)
                    {
                        // A prefab is an asset: it never runs itself (kept under a hidden holder), only its copies do.
                        GameObject asset = new GameObject(row[1] + "Prefab");
                        asset.SetActive(false);
                        asset.transform.SetParent(component.transform, false);
                        prefab = new GameObject(row[1], typeof(RectTransform));
                        prefab.transform.SetParent(asset.transform, false);
                    }
                    bool put = false;
                    for (int i = 2; i < row.Length; i++)
                    {
                        if (prefab.GetComponent(Find(row[i])) != null) continue;
                        prefab.AddComponent(Find(row[i]));
                        put = true;
                    }
                    field.SetValue(component, field.FieldType == typeof(GameObject) ? (object)prefab : prefab.GetComponent(field.FieldType));
                    if (put) changed.Add(prefab);
                }
            }
            return changed;
        }

        static void Build(string[][] roots, string[] connectors, string[][] panels)
        {
            BuildCanvas(panels);
            foreach (string[] components in roots)
            {
                Type[] types = Array.ConvertAll(components, Find);
                if (Array.IndexOf(types, null) < 0) new GameObject(types[0].Name, types);
            }
            foreach (string name in connectors)
            {
                Type type = Find(name);
                if (type == null) continue;
                GameObject root = new GameObject(type.Name, type);
                ((Hospital.AWSConnector)root.GetComponent(type)).IsOnMainScene = true;
            }
        }

        /// <summary>
        /// The scene's canvas (the MainCanvas panel) with one child per panel: the panel's UIComponent and the
        /// scripts the code takes from it. Panels start hidden, as in the scene file; the HUD and the hover layer show.
        /// </summary>
        static void BuildCanvas(string[][] panels)
        {
            GameObject canvas = Panel("MainCanvas", typeof(Canvas));
            foreach (string[] row in panels)
            {
                Type[] scripts = new Type[row.Length - 1];
                for (int i = 1; i < row.Length; i++) scripts[i - 1] = Find(row[i]);
                GameObject panel = Panel(row[0], Array.FindAll(scripts, s => s != null && typeof(Component).IsAssignableFrom(s)));
                panel.transform.SetParent(canvas.transform, false);
                panel.SetActive(row[0] == "MainUI" || row[0] == "HoversPanel");
            }
        }

        static GameObject Panel(string name, params Type[] scripts)
        {
            Type[] types = new Type[scripts.Length + 2];
            types[0] = typeof(RectTransform);
            types[1] = typeof(UIComponent);
            scripts.CopyTo(types, 2);
            GameObject panel = new GameObject(name, types);
            panel.GetComponent<UIComponent>().panelType = (UiPanel)Enum.Parse(typeof(UiPanel), name);
            SetFade(panel.GetComponent<UIComponent>(), "uiOpeningAlphaCurve", 0.25f);
            SetFade(panel.GetComponent<UIComponent>(), "uiClosingAlphaCurve", 0.15f);
            return panel;
        }

        /// <summary>
        /// The fade a panel's prefab sets: the share of the alpha change, 0 to 1, over as long as UIManager's
        /// opening or closing scale takes.
        /// </summary>
        static void SetFade(UIComponent component, string fieldName, float seconds)
        {
            FieldInfo field = typeof(UIComponent).GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            AnimationCurveReference fade = (AnimationCurveReference)field.GetValue(component) ?? new AnimationCurveReference();
            if (fade.UseConstant && (fade.ConstantValue == null || fade.ConstantValue.length == 0))
            {
                fade.ConstantValue = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(seconds, 1f));
            }
            field.SetValue(component, fade);
        }

        /// <summary>
        /// A scene root by its full name (several are internal to the game's assembly). A root whose class is
        /// not in the build is reported, as a scene with a missing script is in Unity.
        /// </summary>
        static Type Find(string fullName)
        {
            Type type = typeof(Hospital.AWSConnector).Assembly.GetType(fullName) ?? typeof(GameObject).Assembly.GetType(fullName);
            foreach (string space in new[] { "MyBeautyFactory.", "MireTra.", "Hospital.", "SimpleUI." })
            {
                if (type == null && fullName.IndexOf('.') < 0) type = typeof(Hospital.AWSConnector).Assembly.GetType(space + fullName);
            }
            if (type == null) Debug.LogWarning("The referenced script (" + fullName + ") on this Behaviour is missing!");
            return type;
        }
    }
}
