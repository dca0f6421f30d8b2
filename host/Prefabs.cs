// The host's part of the prefab files: a blank object for each serialized reference that a prefab would have filled.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Unity builds each panel and object from a prefab whose references point at its own child objects
    /// (texts, images, buttons, sub-views). No prefab files exist here, so each still-empty reference of a
    /// component gets a blank child object carrying the referenced component, as a prefab with no art would.
    /// Singletons (classes that keep a static instance of themselves) are never made twice: they are the
    /// scene's roots. Missing art stays blank: a sprite reference gets one blank placeholder sprite, a material one a blank material.
    /// </summary>
    public static class Prefabs
    {
        const int MaxDepth = 8;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Sprite blankSprite;

        /// <summary>Component arrays whose prefab holds a set number of elements that the code relies on.</summary>
        static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
        {
            // The upgrade popup shows the three tools an upgrade takes.
            { "UpgradeToolsPanelUI.toolPanels", 3 },
            // The production popup's row of product slots (more products than slots would not show).
            { "ProductionSlotsController.slotsUI", 8 },
            // The concierge's three tier cards (basic, special, finest) and the item slots of a tier.
            { "EnhancedConciergeUI._enhancedConciergeBaseOfferUI", 3 },
            { "EnhancedConciergeTierOffersViewUI.enhancedConciergeTierOffer", 4 },
            // A premium client's portrait and info panel in the service popup: two or three star slots.
            { "ServiceCustomerPortraitUI.doubleStars", 2 },
            { "ServiceCustomerPortraitUI.tripleStars", 3 },
            { "ServiceHoverCustomerInfoPanelUI.doubleStars", 2 },
            { "ServiceHoverCustomerInfoPanelUI.tripleStars", 3 },
            // The settings popup's four tab icons (settings, community, notifications, languages).
            { "ResourcesHolder.settingsCategoryIcon", 4 },
            // A border's arrow distance for each footprint side, from 0 up to the widest area of the map (30 tiles).
            { "Borders._distancesForSpecificSizeOfBuilding", 31 },
            // The client card's treatment slots: one for each treatment of a pack (three at most, as its selection frames).
            { "CCV3TreatmentSlotsPanelUI.treatmentSlots", 3 },
            // A story portrait's five task badge slots, which centre one, two or three badges.
            { "StaffPortraitUI.taskBadgeParents", 5 },
        };

        /// <summary>References (an array's elements, or a component) the prefab keeps under another of the script's objects (Type.field, the object's field).</summary>
        static readonly Dictionary<string, string> KeptUnder = new Dictionary<string, string>
        {
            // A story portrait's badge slots lie in its task indicators' wrapper, which hides them beside the gift.
            { "StaffPortraitUI.taskBadgeParents", "taskIndicatorsWrapper" },
            // The locked-feature popup's labels lie in the sections that show them.
            { "LockedFeaturePopup.relaxDescriptionLocalization", "relaxDescription" },
            { "LockedFeaturePopup.incomeHeader", "incomeDescription" },
            { "LockedFeaturePopup.descriptionText", "description" },
            // A story task badge's label lies in its info panel.
            { "TaskBadgeController.taskInfoLocalize", "taskInfoPanel" },
            // The service popup's product rows lie in the required products' section, which hides them with it.
            { "ServiceHoverCustomerInfoPanelUI.productsRow0Manager", "requiredProducts" },
            { "ServiceHoverCustomerInfoPanelUI.productsRow1Manager", "requiredProducts" },
        };

        /// <summary>References the prefab points at a component on the object of another of the script's references (Type.field, the other field).</summary>
        static readonly Dictionary<string, string> BesideOther = new Dictionary<string, string>
        {
            // A label's text is the one its Localize writes its term into.
            { "DefaultToolTipUI.toolTipTranslatedTitle", "ToolTipTitle" },
            { "DefaultToolTipUI.LongDescriptionTranslatedText", "LongDescriptionText" },
            { "TaskBadgeController.taskInfoText", "taskInfoLocalize" },
        };

        /// <summary>Components a script's prefab carries beside it, which the script takes with GetComponent.</summary>
        static readonly Dictionary<string, Type> CarriedBeside = new Dictionary<string, Type>
        {
            { "StaffSpeechBubbleController", typeof(UnityEngine.UI.LayoutElement) },
            // The treatment shelf: its controller, with the shelf view the card takes from the initializer's object.
            { "EnhancedTreatmentShelfInitializer", typeof(MyBeautyFactory.EnhancedTreatmentShelfController) },
            // The level-up screen's unlocked-feature card shows its tooltip through the touch handler beside it.
            { "UnlockedFeaturePanelUI", typeof(MyBeautyFactory.TouchHandler) },
            // The production popup's slots lie in a horizontal layout, which the controller refreshes on every open.
            { "ProductionSlotsController", typeof(UnityEngine.UI.HorizontalLayoutGroup) },
            // A button's object carries its Image (the unlock hover blinks its diamond button's in the free state).
            { "CustomButton", typeof(UnityEngine.UI.Image) },
            // A slot's press (a reward's, a product's, a client's) comes from the pointer-down trigger beside its relay.
            { "PointerDownUI", typeof(OnPointerDownTrigger) },
            // A slot's release (a treatment's on the client card, a shelf product's) comes from the pointer-up trigger beside its relay.
            { "PointerUpUI", typeof(OnPointerUpTrigger) },
            // A localized label: the Localize sits beside the text it writes its term into.
            { "Localize", typeof(TMPro.TextMeshProUGUI) },
            // A story portrait's animator (the reveal of its gift) is on the portrait.
            { "StaffPortraitUI", typeof(Animator) },
        };

        /// <summary>
        /// Values the scene or a prefab gives a script's field: by the script and the field (Type.field), or by the
        /// reference that holds the script (Owner.reference.field).
        /// </summary>
        static readonly Dictionary<string, object> Settings = new Dictionary<string, object>
        {
            // The HUD's experience bar fills animated; the level label changes once it is full.
            { "HUDPanelUI.levelProgressIndicator.withAnimation", true },
            // Invented (no config holds it): the orchard's patch opens from level 2.
            { "OrchardPatchUnit.unlockLevel", 2 },
            // The clay pit, the orchard and the salt field open at the levels of the first commit's data (UpgradeUseCase_31.featureUnlockLevels).
            { "ClayExtraction.UNLOCK_LEVEL", 15 },
            { "OrchardManager.UNLOCK_LEVEL", 18 },
            { "SaltExtraction.UNLOCK_LEVEL", 26 },
            // Where the scene puts their unlock hovers: over the middle of each zone's places (UpgradeUseCase_31's positions, a tile being a world unit on the ground).
            { "ClayExtraction.hoverPosition", new Vector3(88f, 0f, 131f) },
            { "OrchardManager.hoverPosition", new Vector3(88f, 0f, 47f) },
            { "SaltExtraction.hoverPosition", new Vector3(98f, 0f, 122f) },
            // The concierge's three tier cards, in the prefab's order.
            { "EnhancedConciergeUI._enhancedConciergeBaseOfferUI0._tierType", MyBeautyFactory.EnhancedConciergeInitializer.TierType.Basic },
            { "EnhancedConciergeUI._enhancedConciergeBaseOfferUI1._tierType", MyBeautyFactory.EnhancedConciergeInitializer.TierType.Special },
            { "EnhancedConciergeUI._enhancedConciergeBaseOfferUI2._tierType", MyBeautyFactory.EnhancedConciergeInitializer.TierType.Finest },
            // The IAP shop modules' tiles of coins and of diamonds for a rewarded ad.
            { "CoinIAPShopLayoutModule.adOffer.rewardType", AdsController.AdType.rewarded_ad_shop_coins },
            { "DiamondIAPShopLayoutModule.adOffer.rewardType", AdsController.AdType.rewarded_ad_shop_diamonds },
            // A button's press, release, click and idle bounce: no art, so a flat quarter second (the scale stays).
            { "CustomButton.pointerDownAnimationCurve", FlatCurve() },
            { "CustomButton.backToIdleAnimationCurve", FlatCurve() },
            { "CustomButton.onClickAnimationCurve", FlatCurve() },
            { "CustomButton.idleBouncingCurve", FlatCurve() },
            // Invented (no term of I2Languages.json fits): the tooltip's description terms of a product, a special item, a plant, a base elixir and an enhancement.
            { "DefaultToolTipUI.MedicineToolTipDescriptionTerm", "MEDICINE_TOOLTIP_DESC" },
            { "DefaultToolTipUI.SpecialItemToolTipDescriptionTerm", "SPECIAL_ITEM_TOOLTIP_DESC" },
            { "DefaultToolTipUI.PlantToolTipDescriptionTerm", "PLANT_TOOLTIP_DESC" },
            { "DefaultToolTipUI.BaseElixirToolTipDescriptionTerm", "BASE_ELIXIR_TOOLTIP_DESC" },
            { "DefaultToolTipUI.EnhancementTooltipDescriptionTerm", "ENHANCEMENT_TOOLTIP_DESC" },
            // The locked-feature popup's unlock-level and confirm labels: terms the code reads elsewhere, and invented (no term of I2Languages.json fits) UNLOCK_NOW, OK and GO.
            { "LockedFeaturePopup.UnlockAtKey", "UNLOCK_AT_LEVEL" },
            { "LockedFeaturePopup.comingSoonKey", "COMING_SOON_INFO" },
            { "LockedFeaturePopup.unlockNowKey", "UNLOCK_NOW" },
            { "LockedFeaturePopup.confirmOkKey", "OK" },
            { "LockedFeaturePopup.confirmGoKey", "GO" },
            { "LockedFeaturePopup.confirmFreeKey", "FREE" },
            // Invented (no term of I2Languages.json fits): a story task badge's label once its task is done.
            { "TaskBadgeController.taskCompleteTerm", "CHAPTERS/TASK_COMPLETED" },
        };

        /// <summary>
        /// Lists of the IAP shop modules' offer cards: one card prefab per package of the module's kind (the IAPShopPackageID
        /// names with the prefix), carrying the card script with that package's ID.
        /// </summary>
        static readonly Dictionary<string, KeyValuePair<Type, string>> OfferCards = new Dictionary<string, KeyValuePair<Type, string>>
        {
            { "CoinIAPShopLayoutModule.elementsListPrefabs", new KeyValuePair<Type, string>(typeof(CoinOfferUICard), "coins_") },
            { "DiamondIAPShopLayoutModule.elementsListPrefabs", new KeyValuePair<Type, string>(typeof(DiamondOfferUICard), "diamonds_") },
        };

        /// <summary>Tiles (and controls) a prefab holds on a child of its own that no reference of it names: the prefab's script, the child, the tile's script.</summary>
        static readonly (Type owner, string child, Type tile)[] Tiles =
        {
            (typeof(CoinIAPShopLayoutModule), "adOffer", typeof(ShopAdOffer)),
            (typeof(DiamondIAPShopLayoutModule), "adOffer", typeof(ShopAdOffer)),
            // The placement popup's reject button.
            (typeof(RotatePopup), "rejectButton", typeof(UnityEngine.UI.Button)),
            // The IAP shop's X and a growing plant's speed-up button in the garden's hover.
            (typeof(MyBeautyFactory.IAPShopUI), "exitButton", typeof(UnityEngine.UI.Button)),
            (typeof(Hospital.FloraProductionHoverNew), "speedUpButton", typeof(UnityEngine.UI.Button)),
        };

        /// <summary>Prefab objects (GameObject references, or the object of a component reference) whose prefab carries components the code takes from them.</summary>
        static readonly Dictionary<string, Type[]> ObjectsCarrying = new Dictionary<string, Type[]>
        {
            // The locked-feature popup's miniature of the building (its picture).
            { "LockedFeaturePopup.buildingMiniature", new[] { typeof(UnityEngine.UI.Image) } },
            // The tutorial's pointing hand: its canvas and the animator that plays the hand's gesture.
            { "TutorialUIController_MBF.IndicatorPrefab", new[] { typeof(Canvas), typeof(Animator) } },
            // The placement popup's store and rotate buttons.
            { "RotatePopup.storeButton", new[] { typeof(UnityEngine.UI.Button) } },
            { "RotatePopup.rotateButton", new[] { typeof(UnityEngine.UI.Button) } },
            // The obstacle popup's accept buttons (with tools, and for diamonds with its price label).
            { "RemoveObstaclePopup.acceptRemovingButton", new[] { typeof(UnityEngine.UI.Button) } },
            { "RemoveObstaclePopup.buyWithDiamondsButton", new[] { typeof(UnityEngine.UI.Button), typeof(TMPro.TextMeshProUGUI) } },
            // The garden hover's arrow images are buttons.
            { "FloraProductionHoverNew.leftArrow", new[] { typeof(UnityEngine.UI.Button) } },
            { "FloraProductionHoverNew.rightArrow", new[] { typeof(UnityEngine.UI.Button) } },
        };

        /// <summary>
        /// The controller asset an Animator beside a script holds: its states, the first the default, each with its
        /// clip's length in seconds (invented: no art ships; 0 for none), the state its exit-time transition leads to
        /// and the behaviour the state carries.
        /// </summary>
        static readonly Dictionary<string, (string state, float seconds, string next, Type behaviour)[]> AnimatorControllers = new Dictionary<string, (string, float, string, Type)[]>
        {
            // A client: a treated client's cheer ends in the waiting stance.
            { "HospitalCharacterInfo", new[] { ("CLIENT_WAITING_MAIN", 0f, (string)null, (Type)null), ("HURRAY", 2f, "CLIENT_WAITING_MAIN", null) } },
            // A story task badge: leaving its idle state puts the new progress in its text, and the end of its completion
            // tells the portrait that the task's animation is over.
            { "TaskBadgeController", new[] { ("Idle", 0f, (string)null, typeof(TaskIndicatorIdleStateBehaviour)), ("ShowProgress", 0.5f, "Idle", null), ("ShowComplete", 0.5f, "Idle", typeof(ShowTaskCompleteStateController)) } },
        };

        /// <summary>
        /// The clip events of the Animator beside a script (played by ClipEvents): the trigger starting the clip, the
        /// seconds to its event (invented: no art ships) and the script's function the event calls.
        /// </summary>
        static readonly Dictionary<string, (string trigger, float seconds, string function)[]> AnimatorClipEvents = new Dictionary<string, (string, float, string)[]>
        {
            // A room's badge takes its new picture and tap midway through its open animations.
            { "BadgeController", new[] { ("Open", 0.2f, "AnimationChangeStateTrigger"), ("OpenClose", 0.2f, "AnimationChangeStateTrigger") } },
            // A story task badge's progress and completion play on their triggers.
            { "TaskBadgeController", new[] { ("ShowProgress", 0.5f, (string)null), ("ShowComplete", 0.5f, null) } },
            // A story portrait's gift reveal, once its tasks' completion has played.
            { "StaffPortraitUI", new[] { ("TasksComplete", 0.5f, (string)null) } },
        };

        /// <summary>
        /// The children of a script's object that a clip (Type.trigger) of the Animator beside it shows and hides: the clip's
        /// curves of their active state.
        /// </summary>
        static readonly Dictionary<string, (string[] shown, string[] hidden)> AnimatorClipActivations = new Dictionary<string, (string[], string[])>
        {
            // The gift's reveal shows the gift and takes the task indicators away.
            { "StaffPortraitUI.TasksComplete", (new[] { "giftImage" }, new[] { "taskIndicatorsWrapper" }) },
            // A story task badge's completion shows its checkmark.
            { "TaskBadgeController.ShowComplete", (new[] { "checkmark" }, new string[0]) },
        };

        /// <summary>References whose prefab object starts hidden (Type.field): the code shows it.</summary>
        static readonly HashSet<string> StartHidden = new HashSet<string>
        {
            // The tutorial's hand over the UI: a step shows it where it points.
            "TutorialUIController_MBF.tutorialArrowUI",
            // A client avatar's light sweep: its strategy shows it on the chosen client only.
            "CustomerAvatarUI.lightSweep",
        };

        /// <summary>References a view shares with the enclosing view holding a reference of the same name (one object in the prefab).</summary>
        static readonly HashSet<string> SharedWithEnclosing = new HashSet<string>
        {
            // The shelf puts its products on the client card's tray.
            "EnhancedTreatmentShelfUI.enhancedShelfSelectedProductManager",
        };

        /// <summary>
        /// References a prefab leaves empty (Type.field, or Owner.reference.field for the script the reference holds), which
        /// the code fills itself where it wants them.
        /// </summary>
        static readonly HashSet<string> LeftEmpty = new HashSet<string>
        {
            // A toggle belongs to no group unless its prefab gives it one; the game's code sets the groups it uses.
            "Toggle.m_Group",
            // The settings' notification switches are each on or off by themselves (the languages' list picks one).
            "SettingsCategoriesPanelUI.notificationsScroll.toggleGroup",
            // The engine takes the scene's map camera (EngineController.Awake), not a camera of its own.
            "EngineController.MainCamera",
            // Prefab assets, which the scene puts under a hidden holder (Scenes.PrefabScripts), never a live child.
            "EnhancedTreatmentShelfInitializer.miniaturePrefab",
            "StaffPortraitUI.taskBadgePrefab",
        };

        /// <summary>
        /// Listeners a prefab wires in the inspector (persistent calls, which Instantiate points at the copy): the script, the
        /// path from it to the event (a list on the way stands for its first entry, made when the list is empty; after a
        /// GameObject, a name is the type of the control on it; a name no field has is the component of that type beside the
        /// script, else the script's child of that name) and the script's method the event calls.
        /// </summary>
        static readonly (Type owner, string path, string method)[] Listeners =
        {
            // A wrapped toggle hands each change of its value on.
            (typeof(ToggleUI), "toggle.onValueChanged", "OnToggle"),
            // The unlock hover's diamond button speeds the work up.
            (typeof(SimpleUI.UnlockFeatureHover), "buyWithDiamondsCustomButton.onClick.onClick", "OnSpeedUpClick"),
            // A generic button's tap runs the action the code set on it.
            (typeof(ButtonUI), "button.onClick.onClick", "OnClick"),
            (typeof(ButtonUI2), "button.onClick.onClick", "OnClick"),
            // The placement popup's buttons place, turn, drop and store the object.
            (typeof(RotatePopup), "acceptButton.onClick.onClick", "AcceptPosition"),
            (typeof(RotatePopup), "rotateButton.Button.m_OnClick", "Rotate"),
            (typeof(RotatePopup), "rejectButton.Button.m_OnClick", "RejectPosition"),
            (typeof(RotatePopup), "storeButton.Button.m_OnClick", "StoreItem"),
            // A text input panel's field: its typing, its selection and the end of its edit.
            (typeof(TextInputPanelUI), "textInputField.m_OnValueChanged", "OnValueChanged"),
            (typeof(TextInputPanelUI), "textInputField.m_OnSelect", "OnSelect"),
            (typeof(TextInputPanelUI), "textInputField.m_OnEndEdit", "OnEndEdit"),
            // The shop's ad tile: its button plays the ad for the tile's reward.
            (typeof(ShopAdOffer), "customButton.onClick.onClick", "PlayRewardForAd"),
            // A slot's press hands the pointer-down on to the action the code set on the relay.
            (typeof(PointerDownUI), "OnPointerDownTrigger.delegates.callback", "OnPointerDown"),
            // The offerwall button (the Tapjoy button manager's own object) opens the offerwall.
            (typeof(TapjoyButtonManager), "Button.m_OnClick", "ButtonOpenTapjoyOfferwall"),
            // The IAP shop's X closes it.
            (typeof(MyBeautyFactory.IAPShopUI), "exitButton.Button.m_OnClick", "ButtonExit"),
            // The obstacle popup's accept buttons (with tools, or for diamonds) clear the obstacles and place the object.
            (typeof(MireTra.RemoveObstaclePopup), "acceptRemovingButton.Button.m_OnClick", "AcceptPosition"),
            (typeof(MireTra.RemoveObstaclePopup), "buyWithDiamondsButton.Button.m_OnClick", "AcceptPosition"),
            // The garden hover's arrows scroll its seeds; its speed-up button finishes the growing plant for diamonds.
            (typeof(Hospital.FloraProductionHoverNew), "leftArrow.Button.m_OnClick", "OnLeftArrowClick"),
            (typeof(Hospital.FloraProductionHoverNew), "rightArrow.Button.m_OnClick", "OnRightArrowClick"),
            (typeof(Hospital.FloraProductionHoverNew), "speedUpButton.Button.m_OnClick", "SpeedUpWithDiamonds"),
            // A slot's release hands the pointer-up on to the action the code set on the relay.
            (typeof(PointerUpUI), "OnPointerUpTrigger.delegates.callback", "OnPointerUp"),
        };

        /// <summary>Fills the empty references of every component on the object and on its children.</summary>
        public static void Fill(GameObject root)
        {
            foreach (Component component in root.GetComponentsInChildren<Component>(true))
            {
                Fill(component, 0, new HashSet<Type>());
                Animate(component);
            }
        }

        /// <summary>The Animator beside a script gets the controller and the clip events the script's prefab gives it.</summary>
        static void Animate(Component script)
        {
            Animator animator = script.GetComponent<Animator>();
            if (animator == null) return;
            (string state, float seconds, string next, Type behaviour)[] states;
            if (animator.runtimeAnimatorController == null && AnimatorControllers.TryGetValue(script.GetType().Name, out states))
            {
                RuntimeAnimatorController controller = new RuntimeAnimatorController { name = script.GetType().Name };
                foreach (var state in states) controller.AddState(state.state, state.seconds > 0f ? new AnimationClip { name = state.state, length = state.seconds } : null, "", state.behaviour == null ? new StateMachineBehaviour[0] : new[] { (StateMachineBehaviour)ScriptableObject.CreateInstance(state.behaviour) });
                foreach (var state in states) if (state.next != null) controller.AddTransition(state.state, state.next);
                animator.runtimeAnimatorController = controller;
            }
            (string trigger, float seconds, string function)[] events;
            if (script.GetComponent<ClipEvents>() == null && AnimatorClipEvents.TryGetValue(script.GetType().Name, out events))
            {
                ClipEvents clipEvents = script.gameObject.AddComponent<ClipEvents>();
                foreach (var row in events)
                {
                    (string[] shown, string[] hidden) clip;
                    AnimatorClipActivations.TryGetValue(script.GetType().Name + "." + row.trigger, out clip);
                    clipEvents.Add(row.trigger, row.seconds, row.function, clip.shown, clip.hidden);
                }
            }
        }

        static void Fill(Component component, int depth, HashSet<Type> path, string reference = null)
        {
            if (depth >= MaxDepth || component is Transform) return;
            Type own = component.GetType();
            if (!IsFromGameOrStandIn(own) || !path.Add(own)) return;
            for (Type t = own; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (field.IsInitOnly || field.IsNotSerialized) continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (field.GetValue(component) as UnityEngine.Object != null || LeftEmpty.Contains(t.Name + "." + field.Name) || LeftEmpty.Contains(reference + field.Name)) continue;
                    object value = Blank(field, component, depth, path);
                    if (value != null) field.SetValue(component, value);
                }
                Settle(component, t, t.Name + ".");
                if (t != own) Settle(component, t, own.Name + "."); // a script's own row for a field its base declares
            }
            foreach ((Type owner, string child, Type tile) row in Tiles)
            {
                if (row.owner != own || component.transform.Find(row.child) != null) continue;
                Component made = Child(component, row.child).gameObject.AddComponent(row.tile);
                Settle(made, row.tile, own.Name + "." + row.child + ".");
                Fill(made, depth + 1, path);
            }
            Wire(component);
            path.Remove(own);
        }

        /// <summary>Sets the persistent calls the prefab gives the script's events (once, however often the prefab is filled).</summary>
        static void Wire(Component component)
        {
            foreach ((Type owner, string path, string method) row in Listeners)
            {
                if (!row.owner.IsInstanceOfType(component)) continue;
                object at = component;
                foreach (string name in row.path.Split('.'))
                {
                    if (at is GameObject holder)
                    {
                        at = holder.GetComponent(name);
                        continue;
                    }
                    FieldInfo field = null;
                    for (Type t = at.GetType(); field == null && t != null; t = t.BaseType) field = t.GetField(name, Fields);
                    if (field == null)
                    {
                        Component beside = ((Component)at).GetComponent(name);
                        at = beside != null ? (object)beside : ((Component)at).transform.Find(name).gameObject;
                        continue;
                    }
                    object value = field.GetValue(at);
                    if (value == null && typeof(System.Collections.IList).IsAssignableFrom(field.FieldType)) field.SetValue(at, value = Activator.CreateInstance(field.FieldType));
                    if (value is System.Collections.IList list)
                    {
                        if (list.Count == 0) list.Add(Activator.CreateInstance(field.FieldType.GetGenericArguments()[0]));
                        value = list[0];
                    }
                    at = value;
                }
                UnityEngine.Events.UnityEventBase unityEvent = (UnityEngine.Events.UnityEventBase)at;
                bool wired = false;
                for (int i = 0; i < unityEvent.GetPersistentEventCount(); i++)
                {
                    wired |= unityEvent.GetPersistentTarget(i) == component && unityEvent.GetPersistentMethodName(i) == row.method;
                }
                if (!wired) unityEvent.AddPersistentListener(component, row.method);
            }
        }

        static object Blank(FieldInfo field, Component owner, int depth, HashSet<Type> path)
        {
            Type type = field.FieldType;
            int length;
            if (ArrayLengths.TryGetValue(owner.GetType().Name + "." + field.Name, out length)) return BlankArray(type, owner, field.Name, length, depth, path);
            KeyValuePair<Type, string> cards;
            if (OfferCards.TryGetValue(owner.GetType().Name + "." + field.Name, out cards)) return OfferCardList(owner, field, cards.Key, cards.Value, path);
            if (field.Name == "scrollSettings" && RecycledList(owner.GetType()) != null) return ScrollSettings(owner, field, depth, path);
            if (IsKeyedTable(type)) KeyedTable((System.Collections.IList)field.GetValue(owner), type.GetGenericArguments()[0]);
            if (type == typeof(Sprite)) return BlankSprite();
            if (type == typeof(Material)) return new Material(Shader.Find("Sprites/Default")) { name = field.Name };
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) return DataAsset(type);
            if (field.GetValue(owner) is System.Collections.IList held && held.Count == 0) return DataAssets.LoadList(type);
            if (type == typeof(GameObject)) return ListElement(owner, field, depth, path) ?? Carrying(Child(owner, field.Name).gameObject, owner.GetType().Name + "." + field.Name);
            if (type == typeof(Transform)) return Child(owner, field.Name);
            if (type == typeof(RectTransform)) return Child(owner, field.Name).gameObject.AddComponent<RectTransform>();
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || IsSingleton(type)) return null;
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            // A script on the same object is the one the prefab points at.
            Component same = owner.GetComponent(type);
            if (same != null && same != owner) return same;
            string other, under;
            if (BesideOther.TryGetValue(owner.GetType().Name + "." + field.Name, out other)) return HeldComponent(owner, other, depth, path).GetComponent(type);
            object shared = SharedWithEnclosing.Contains(owner.GetType().Name + "." + field.Name) ? Shared(field, owner, depth, path) : null;
            if (shared != null) return shared;
            Transform child = Child(KeptUnder.TryGetValue(owner.GetType().Name + "." + field.Name, out under) ? HolderObject(owner, under) : owner, field.Name);
            if (StartHidden.Contains(owner.GetType().Name + "." + field.Name)) child.gameObject.SetActive(false);
            Component made = child.gameObject.AddComponent(type);
            Carrying(child.gameObject, owner.GetType().Name + "." + field.Name);
            Settle(made, type, owner.GetType().Name + "." + field.Name + ".");
            Type beside;
            Component carried = null, carriedUI = null;
            if (CarriedBeside.TryGetValue(type.Name, out beside))
            {
                carried = child.gameObject.AddComponent(beside);
                carriedUI = AddViewHolderUI(beside, child.gameObject);
            }
            Component ui = AddViewHolderUI(type, child.gameObject);
            Fill(made, depth + 1, path, owner.GetType().Name + "." + field.Name + ".");
            if (ui != null) Fill(ui, depth + 1, path);
            if (carried != null) Fill(carried, depth + 1, path);
            if (carriedUI != null) Fill(carriedUI, depth + 1, path);
            return made;
        }

        /// <summary>Gives the component's fields declared in the type the settings listed under the prefix.</summary>
        static void Settle(Component component, Type declaring, string prefix)
        {
            foreach (KeyValuePair<string, object> setting in Settings)
            {
                if (!setting.Key.StartsWith(prefix) || setting.Key.IndexOf('.', prefix.Length) >= 0) continue;
                FieldInfo field = declaring.GetField(setting.Key.Substring(prefix.Length), Fields);
                if (field != null) field.SetValue(component, setting.Value);
            }
        }

        static ScriptableObjectArchitecture.AnimationCurveReference FlatCurve()
        {
            return new ScriptableObjectArchitecture.AnimationCurveReference { ConstantValue = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0f)) };
        }

        /// <summary>
        /// A reference shared with the nearest enclosing component holding a same-named reference of the same type:
        /// the enclosing one's object, made under it when it is still empty.
        /// </summary>
        static object Shared(FieldInfo field, Component owner, int depth, HashSet<Type> path)
        {
            for (Transform up = owner.transform.parent; up != null; up = up.parent)
            {
                foreach (Component enclosing in up.GetComponents<Component>())
                {
                    FieldInfo same = enclosing.GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (same == null || same.FieldType != field.FieldType) continue;
                    Component held = same.GetValue(enclosing) as Component;
                    if (held != null) return held;
                    Component made = Child(enclosing, field.Name).gameObject.AddComponent(field.FieldType);
                    Component ui = AddViewHolderUI(field.FieldType, made.gameObject);
                    same.SetValue(enclosing, made);
                    Fill(made, depth + 1, path);
                    if (ui != null) Fill(ui, depth + 1, path);
                    return made;
                }
            }
            return null;
        }

        /// <summary>
        /// A data asset (a ScriptableObject database or config): the JSON file Resources/Data/TypeName where the
        /// game ships one, else an empty asset of that type, as a new asset made in the editor is.
        /// </summary>
        static object DataAsset(Type type)
        {
            ScriptableObject shipped = DataAssets.Load(type);
            if (shipped != null) return shipped;
            ScriptableObject blank = ScriptableObject.CreateInstance(type);
            blank.name = type.Name;
            return blank;
        }

        /// <summary>
        /// The list element of a scroll manager (MyBeautyFactory.AbstractScrollUIManager&lt;T, P&gt;) is the prefab of one row:
        /// it carries the game's one view holder for T and P, with its popup UI, which the manager takes after instantiating it.
        /// </summary>
        static GameObject ListElement(Component owner, FieldInfo field, int depth, HashSet<Type> path)
        {
            if (field.Name != "listElement") return null;
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                if (!t.IsGenericType || t.GetGenericTypeDefinition().FullName != "MyBeautyFactory.AbstractScrollUIManager`2") continue;
                Type holderBase = t.Assembly.GetType("SmartUI.IItemViewHolder`2")?.MakeGenericType(t.GetGenericArguments());
                Type[] holders = Array.FindAll(t.Assembly.GetTypes(), h => !h.IsAbstract && holderBase != null && holderBase.IsAssignableFrom(h));
                if (holders.Length != 1) return null;
                // A row is a prefab asset: it never runs itself (kept under a hidden holder), only its copies do.
                Transform asset = Child(owner, field.Name + "Prefab");
                asset.gameObject.SetActive(false);
                GameObject row = Child(asset, field.Name).gameObject;
                Component made = row.AddComponent(holders[0]);
                Component ui = AddViewHolderUI(holders[0], row);
                // A row is a prefab of its own: its references are filled as deep as a panel's.
                Fill(made, 0, path);
                if (ui != null) Fill(ui, 0, path);
                if (ui != null) Animate(ui);
                return row;
            }
            return null;
        }

        /// <summary>An array or list of components, each on a blank child of its own.</summary>
        static System.Collections.IList BlankArray(Type type, Component owner, string name, int length, int depth, HashSet<Type> path)
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            System.Collections.IList array = type.IsArray ? Array.CreateInstance(element, length) : (System.Collections.IList)Activator.CreateInstance(type);
            string under;
            Component holder = KeptUnder.TryGetValue(owner.GetType().Name + "." + name, out under) ? HolderObject(owner, under) : owner;
            for (int i = 0; i < length; i++)
            {
                if (element == typeof(Sprite) || element.IsValueType)
                {
                    object value = element == typeof(Sprite) ? BlankSprite() : Activator.CreateInstance(element);
                    if (type.IsArray) array[i] = value;
                    else array.Add(value);
                    continue;
                }
                Transform child = Child(holder, name + i);
                Component made = child.gameObject.AddComponent(element);
                Settle(made, element, owner.GetType().Name + "." + name + i + ".");
                Component ui = AddViewHolderUI(element, child.gameObject);
                Fill(made, depth + 1, path);
                if (ui != null) Fill(ui, depth + 1, path);
                if (type.IsArray) array[i] = made;
                else array.Add(made);
            }
            return array;
        }

        /// <summary>The object a GameObject field of the script holds, made (as the field's blank child) while it is still empty.</summary>
        static Transform HolderObject(Component owner, string fieldName)
        {
            FieldInfo field = owner.GetType().GetField(fieldName, Fields);
            GameObject held = field.GetValue(owner) as GameObject;
            if (held == null)
            {
                held = Child(owner, fieldName).gameObject;
                field.SetValue(owner, held);
            }
            return held.transform;
        }

        /// <summary>The component another reference of the script holds, made (as that reference's blank) while it is still empty.</summary>
        static Component HeldComponent(Component owner, string fieldName, int depth, HashSet<Type> path)
        {
            FieldInfo field = owner.GetType().GetField(fieldName, Fields);
            Component held = field.GetValue(owner) as Component;
            if (held == null)
            {
                held = (Component)Blank(field, owner, depth, path);
                field.SetValue(owner, held);
            }
            return held;
        }

        /// <summary>A module's offer cards: prefab assets (kept under a hidden holder), one per package with the prefix.</summary>
        static System.Collections.IList OfferCardList(Component owner, FieldInfo field, Type card, string prefix, HashSet<Type> path)
        {
            System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(field.FieldType);
            Transform asset = Child(owner, field.Name);
            asset.gameObject.SetActive(false);
            foreach (IAPShopPackageID id in Enum.GetValues(typeof(IAPShopPackageID)))
            {
                if (!id.ToString().StartsWith(prefix)) continue;
                GameObject prefab = Child(asset, id.ToString()).gameObject;
                OfferUICard made = (OfferUICard)prefab.AddComponent(card);
                made.ID = id;
                Fill(made, 0, path);
                list.Add(prefab);
            }
            return list;
        }

        /// <summary>The SmartUI.RecycledViewManager&lt;T, P&gt; base of a recycled list, or null.</summary>
        static Type RecycledList(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition().FullName == "SmartUI.RecycledViewManager`2") return t;
            }
            return null;
        }

        /// <summary>
        /// A recycled list's settings: the prefab of one card, carrying the game's one view holder for T and P with its
        /// popup UI, and the card's size as its layout gives it (the card's own rect).
        /// </summary>
        static object ScrollSettings(Component owner, FieldInfo field, int depth, HashSet<Type> path)
        {
            object settings = field.GetValue(owner) ?? Activator.CreateInstance(field.FieldType);
            FieldInfo prefab = field.FieldType.GetField("prefab");
            if (prefab.GetValue(settings) as GameObject != null) return settings;
            Type list = RecycledList(owner.GetType());
            Type holderBase = list.Assembly.GetType("SmartUI.IItemViewHolder`2")?.MakeGenericType(list.GetGenericArguments());
            Type[] holders = Array.FindAll(list.Assembly.GetTypes(), h => !h.IsAbstract && holderBase != null && holderBase.IsAssignableFrom(h));
            if (holders.Length != 1) return settings;
            GameObject row = Child(owner, field.Name).gameObject;
            Component made = row.AddComponent(holders[0]);
            Component ui = AddViewHolderUI(holders[0], row);
            Fill(made, 0, path);
            if (ui != null) Fill(ui, 0, path);
            prefab.SetValue(settings, row);
            Vector2 size = row.GetComponent<RectTransform>().sizeDelta;
            FieldInfo width = field.FieldType.GetField("itemWitdth"), height = field.FieldType.GetField("itemHeight");
            if ((float)width.GetValue(settings) == 0f) width.SetValue(settings, size.x);
            if ((float)height.GetValue(settings) == 0f) height.SetValue(settings, size.y);
            return settings;
        }

        /// <summary>A prefab's keyed table: a list of serializable pairs whose Key is an enum.</summary>
        static bool IsKeyedTable(Type type)
        {
            if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(List<>)) return false;
            FieldInfo key = type.GetGenericArguments()[0].GetField("Key");
            return type.GetGenericArguments()[0].IsValueType && key != null && key.FieldType.IsEnum;
        }

        /// <summary>An empty keyed table gets one entry per key, its values blank, as the prefab lists a value for each key.</summary>
        static void KeyedTable(System.Collections.IList list, Type pair)
        {
            if (list == null || list.Count > 0) return;
            foreach (object key in Enum.GetValues(pair.GetField("Key").FieldType))
            {
                object entry = Activator.CreateInstance(pair);
                foreach (FieldInfo f in pair.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (f.Name == "Key") f.SetValue(entry, key);
                    else if (f.FieldType == typeof(Sprite)) f.SetValue(entry, BlankSprite());
                    else if (f.FieldType.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null) f.SetValue(entry, Activator.CreateInstance(f.FieldType));
                }
                list.Add(entry);
            }
        }

        /// <summary>A view holder (SmartUI.IItemViewHolder) finds its popup UI on its own object, as its prefab carries both.</summary>
        static Component AddViewHolderUI(Type type, GameObject holder)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition().FullName == "SmartUI.IItemViewHolder`2")
                {
                    Type ui = t.GetGenericArguments()[1];
                    if (!typeof(Component).IsAssignableFrom(ui) || ui.IsAbstract || holder.GetComponent(ui) != null) return null;
                    Type beside;
                    if (CarriedBeside.TryGetValue(ui.Name, out beside)) holder.AddComponent(beside);
                    return holder.AddComponent(ui);
                }
            }
            return null;
        }

        static GameObject Carrying(GameObject made, string reference)
        {
            Type[] carried;
            if (ObjectsCarrying.TryGetValue(reference, out carried))
            {
                foreach (Type type in carried) made.AddComponent(type);
            }
            return made;
        }

        static Transform Child(Component owner, string name)
        {
            GameObject child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(owner.transform, false);
            return child.transform;
        }

        internal static Sprite BlankSprite()
        {
            if (blankSprite == null)
            {
                blankSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
                blankSprite.name = "blank";
            }
            return blankSprite;
        }

        static bool IsFromGameOrStandIn(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return assembly == "Game" || assembly == "Stubs";
        }

        /// <summary>A class that keeps a static field of its own type is a singleton: the scene holds the one.</summary>
        static bool IsSingleton(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType == type) return true;
            }
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (p.PropertyType == type) return true;
            }
            return false;
        }
    }
}
