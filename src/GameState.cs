using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Hospital;
using MyBeautyFactory;
using SimpleUI;
using UnityEngine;

/// <summary>
/// The player's state and economy, a component of the main scene reached through Get(): level
/// and experience, coins, diamonds, vouchers, the items held, the objects built and stored, and
/// the flags and timestamps the other systems keep here. Every change is real: what is added can
/// be read and spent, spending more than there is fails and changes nothing, and each change is
/// announced (onMedicineAmountChanged, OnLevelUp and the NotificationCenter events). Experience
/// past the level's threshold raises the level, once per threshold; the level-up screen then
/// opens as soon as no other popup is shown, and closing it hands out the level-up gifts.
/// The HUD shows its own counters of coins and diamonds: a change with updateCounter false
/// leaves them for the flying gift to update through UpdateCounter when it lands.
/// Load(Save) and Save(Save) move the state from and to Hospital.Save.
/// </summary>
public class GameState : MonoBehaviour
{
    private static GameState instance;

    /// <summary>
    /// Built objects on the map by tag and count, kept by the map.
    /// </summary>
    public static Dictionary<string, int> BuildedObjects = new Dictionary<string, int>();

    /// <summary>
    /// Objects kept in the player's inventory by tag and count.
    /// </summary>
    public static Dictionary<string, int> StoredObjects = new Dictionary<string, int>();

    /// <summary>
    /// Raised after each level gained, with the new level already in actualLevel.
    /// </summary>
    public static event Action OnLevelUp;

    /// <summary>
    /// Raised with the item whenever the amount held of an item changes.
    /// </summary>
    public static event Action<MedicineRef> onMedicineAmountChanged;

    /// <summary>
    /// Experience to collect on each level: element n - 1 is what takes level n to level n + 1,
    /// and levels past the list use its last element. Set with the scene's data.
    /// </summary>
    [SerializeField] private List<int> expForLevels = new List<int>();

    /// <summary>
    /// Chance in percent that a collect also gives a random special item (an extra gift). Set
    /// with the scene's data; 0 gives none.
    /// </summary>
    [SerializeField] private int extraGiftChancePercent = 0;

    /// <summary>
    /// Special items given as extra gifts, by target: storage tools, tank tools, obstacle tools.
    /// </summary>
    private static readonly int[] StorageToolIds = { 0, 1, 2 };
    private static readonly int[] TankToolIds = { 4, 5, 6 };
    private static readonly int[] RemovingToolIds = { 7, 8, 9 };
    private static readonly int[] UniversalToolIds = { 3 };
    private const float LEVEL_UP_POPUP_POLL_INTERVAL = 0.5f;
    private const string LEVEL_CURVE_RESOURCE = "exp_for_levels";
    private const float GIFT_FLY_TIME = 1.75f;

    private readonly Dictionary<MedicineRef, int> medicines = new Dictionary<MedicineRef, int>();
    private readonly Dictionary<string, int> relaxRoomRandomizedCounters = new Dictionary<string, int>();
    private readonly HashSet<DiagRoomType> roomsWithNewWave = new HashSet<DiagRoomType>();
    private readonly HashSet<string> iapDoneProducts = new HashSet<string>();
    private readonly HashSet<string> seenBadges = new HashSet<string>();

    private int shownCoins;
    private int shownDiamonds;
    private int shownVouchers;
    private int lastGiftedLevel = 1;
    private int helpsCounter;
    private Coroutine levelUpPopupCoroutine;
    private bool missingLevelCurveLogged;
    private bool hudWarningLogged;

    public int actualLevel { get; private set; } = 1;
    public int ExperienceAmount { get; private set; }
    public int CoinAmount { get; private set; }
    public int DiamondAmount { get; private set; }
    public int VoucherAmount { get; private set; }

    public string HospitalName { get; set; } = string.Empty;
    public string PersonalFriendCode { get; set; } = string.Empty;
    public List<string> RandomFriendsIds { get; set; } = new List<string>();
    public int RandomFriendsTimestamp { get; set; }
    /// <summary>
    /// Server time when the Facebook login popup was last shown; -1 when never.
    /// </summary>
    public long lastFBLoginPopupOpened { get; set; } = -1;
    public bool NoMoreRemindFBConnection { get; set; }
    public bool EverLoggedInFB { get; set; }
    public bool FBConnectionRewardEnabled { get; set; }
    public bool FBRewardConnectionClaimed { get; set; }
    public bool HomePharmacyVisited { get; set; }
    public bool FirstPremiumClientStepCompleted { get; set; }
    public bool IsConciergeTutorialCompleted { get; set; }
    public bool IAPBoughtLately { get; set; }
    public int IAPPurchasesCount { get; private set; }
    public int SmallTalkCounter { get; set; }
    public int lastSpawnedPatientLevel { get; set; }
    /// <summary>
    /// Whether the HUD keeps checking for ad offers on the currency panels.
    /// </summary>
    public bool AdCoinOfferCheck { get; set; } = true;
    public bool AdDiamondOfferCheck { get; set; } = true;

    /// <summary>
    /// True once diamonds were spent since the player last came back.
    /// </summary>
    public bool DiamondUsedLately { get; private set; }

    /// <summary>
    /// Seconds the player was away before this session (from the save time to the load).
    /// </summary>
    public float ReturnTime { get; private set; }

    /// <summary>
    /// Seconds that passed while the game was not running; timers take them off when they resume.
    /// </summary>
    public float IndependentTimeInterval { get; private set; }

    public List<MedicinePermutations> MedicinePermutationsList { get; private set; } = new List<MedicinePermutations>();
    public List<MedicineRef> LastMedicineRndPool { get; private set; } = new List<MedicineRef>();

    /// <summary>
    /// The item storage and the tank on the map; each registers itself here.
    /// </summary>
    public ElixirStorage ElixirStore { get; set; }
    public ElixirTank ElixirTank { get; set; }

    #region Access and randomness

    /// <summary>
    /// The scene's GameState. Without one, an error is logged unless isNullcheck is true, and null
    /// is returned.
    /// </summary>
    public static GameState Get(bool isNullcheck = false)
    {
        if (instance == null && !isNullcheck)
        {
            Debug.LogError("GameState is not in the scene.");
        }

        return instance;
    }

    /// <summary>
    /// A whole number from 0 up to max, max excluded.
    /// </summary>
    public static int RandomNumber(int max)
    {
        return RandomNumber(0, max);
    }

    /// <summary>
    /// A whole number from min up to max, max excluded; min when the range is empty.
    /// </summary>
    public static int RandomNumber(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }

        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// A number from min to max, both included.
    /// </summary>
    public static float RandomFloat(float min, float max)
    {
        if (max <= min)
        {
            return min;
        }

        return UnityEngine.Random.Range(min, max);
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Debug.LogWarning("Multiple instances of GameState were found!");
            Destroy(gameObject);
            return;
        }

        instance = this;
        LoadLevelCurve();
    }

    /// <summary>
    /// Without a level curve from the scene, the bundled one (Resources/exp_for_levels.json,
    /// {"expForLevels": [...]}) is read into expForLevels.
    /// </summary>
    private void LoadLevelCurve()
    {
        if (expForLevels != null && expForLevels.Count > 0)
        {
            return;
        }

        TextAsset curve = Resources.Load<TextAsset>(LEVEL_CURVE_RESOURCE);
        if (curve != null)
        {
            JsonUtility.FromJsonOverwrite(curve.text, this);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    #endregion

    #region Level and experience

    /// <summary>
    /// Experience to collect on the level to reach the next one. int.MaxValue (no level-up) when
    /// the scene gave no level curve.
    /// </summary>
    public int GetExpForLevel(int level)
    {
        if (expForLevels == null || expForLevels.Count == 0)
        {
            if (!missingLevelCurveLogged)
            {
                missingLevelCurveLogged = true;
                Debug.LogError("GameState has no level curve (expForLevels); the player cannot level up.");
            }

            return int.MaxValue;
        }

        int index = Mathf.Clamp(level - 1, 0, expForLevels.Count - 1);
        return Mathf.Max(1, expForLevels[index]);
    }

    /// <summary>
    /// Raises the level straight to the given one (a tutorial step completing a level); experience
    /// starts from zero there. Nothing happens when the player is at that level or above.
    /// </summary>
    public void LevelTo(int level, EconomySource source)
    {
        if (level <= actualLevel)
        {
            return;
        }

        while (actualLevel < level)
        {
            ExperienceAmount = 0;
            LevelUp(source);
        }

        NotifyExperienceChanged();
        RefreshLevelBar();
    }

    /// <summary>
    /// True while the level-up screen waits to be shown.
    /// </summary>
    public bool IsShowingPopupCoroutineStarted()
    {
        return levelUpPopupCoroutine != null;
    }

    /// <summary>
    /// Hands out the gifts of every level reached since the last gifts: the level's entry of the
    /// level-up gift table or, past the table, diamonds on every third level and coins otherwise
    /// (from BundleManager). Each gift flies to its counter.
    /// </summary>
    public void ShowLevelUpGifts()
    {
        while (lastGiftedLevel < actualLevel)
        {
            lastGiftedLevel++;
            GiveLevelUpGift(lastGiftedLevel);
        }
    }

    private void AddExperience(int amount, EconomySource source, bool updateCounter)
    {
        if (amount <= 0)
        {
            return;
        }

        ExperienceAmount += amount;
        ReportEarned(ResourceType.Exp, source, amount);

        int needed = GetExpForLevel(actualLevel);
        while (ExperienceAmount >= needed)
        {
            ExperienceAmount -= needed;
            LevelUp(source);
            needed = GetExpForLevel(actualLevel);
        }

        NotifyExperienceChanged();
        NotifyResourceChanged(ResourceType.Exp);
        if (updateCounter)
        {
            RefreshLevelBar();
        }
    }

    private void LevelUp(EconomySource source)
    {
        actualLevel++;
        Debug.Log("GameState: level " + actualLevel + " reached (" + source + ").");

        if (OnLevelUp != null)
        {
            OnLevelUp();
        }

        NotificationCenter.Instance.LevelUp.Invoke(new LevelUpEventArgs(actualLevel));
        NotificationCenter.Instance.LevelReached.Invoke(new LevelReachedAndClosedEventArgs(actualLevel));

        if (levelUpPopupCoroutine == null && isActiveAndEnabled)
        {
            levelUpPopupCoroutine = StartCoroutine(ShowLevelUpPopupWhenFree());
        }
    }

    private void NotifyExperienceChanged()
    {
        NotificationCenter.Instance.ExpAmountChanged.Invoke(new ExpAmountChangedEventArgs(actualLevel, ExperienceAmount));
    }

    /// <summary>
    /// Waits until no popup is open (a tutorial avatar panel alone is allowed), then opens the
    /// level-up screen with what the level unlocks.
    /// </summary>
    private IEnumerator ShowLevelUpPopupWhenFree()
    {
        while (true)
        {
            yield return new WaitForSeconds(LEVEL_UP_POPUP_POLL_INTERVAL);

            GameObject panel = UIManager.onGetPanelReference(UiPanel.LevelUpScreen);
            if (panel == null)
            {
                Debug.LogWarning("GameState: no level-up screen in the scene; the level-up gifts are given at once.");
                ShowLevelUpGifts();
                break;
            }

            bool onlyTutorialPanel = UIManager.stackCount() == 1
                && (UIManager.isPanelOnStack(UiPanel.TutorialHudAvatarPanel) || UIManager.isPanelOnStack(UiPanel.TutorialHudAvatarSidePanel));
            if ((UIManager.isStackEmpty() || onlyTutorialPanel) && !panel.activeSelf)
            {
                OpenLevelUpScreen(panel);
                break;
            }
        }

        levelUpPopupCoroutine = null;
    }

    private void OpenLevelUpScreen(GameObject panel)
    {
        int level = actualLevel;
        ResourcesHolder holder = ResourcesHolder.Get();
        List<MedicineRef> unlockedMedicines = holder.medicines.cures
            .Where(cure => cure.type != MedicineType.Fake && cure.type != MedicineType.Enhanced)
            .SelectMany(cure => cure.medicines.Where(entry => entry.minimumLevel == level))
            .Select(entry => entry.GetMedicineRef())
            .ToList();
        List<Rotations> newMachines = holder.GetMachinesForLevel(level);
        List<Rotations> additionalMachines = holder.GetAdditionalMachines(level);
        additionalMachines.RemoveAll(machine => newMachines.Contains(machine));

        LevelUpScreenInitializer screen = panel.GetComponent<LevelUpScreenInitializer>();
        if (screen == null)
        {
            Debug.LogWarning("GameState: the level-up screen has no LevelUpScreenInitializer; the level-up gifts are given at once.");
            ShowLevelUpGifts();
            return;
        }

        screen.Open(unlockedMedicines, newMachines, additionalMachines);
        UIManager.onShowPanel(UiPanel.LevelUpScreen);
    }

    private void GiveLevelUpGift(int level)
    {
        LevelUpGifts table = ResourcesHolder.Get() != null ? ResourcesHolder.Get().levelUpGifts : null;
        LevelUpGift gift;
        if (table != null && table.Gifts != null && level < table.Gifts.Length)
        {
            gift = table.Gifts[level];
        }
        else
        {
            gift = new LevelUpGift();
            gift.resources = new GiftedResources[]
            {
                level % 3 == 0
                    ? new GiftedResources { type = ResourceType.Diamonds, amount = BundleManager.GetDiamondAmountPerLevelUpAfter50() }
                    : new GiftedResources { type = ResourceType.Coin, amount = Mathf.CeilToInt(level * BundleManager.GetGoldFactorForLevelUpRewardAfter50()) }
            };
        }

        if (gift == null)
        {
            return;
        }

        if (gift.resources != null)
        {
            foreach (GiftedResources resource in gift.resources)
            {
                if (resource == null || resource.amount <= 0)
                {
                    continue;
                }

                ResourceType type = resource.type;
                int amount = resource.amount;
                AddResource(type, amount, EconomySource.LevelUpGift, false);
                FlyGift(GetGiftType(type), amount, null, () => UpdateCounter(type, amount));
            }
        }

        if (gift.medicines != null)
        {
            foreach (LevelUpGift.GiftedMedicine medicine in gift.medicines)
            {
                if (medicine == null || (object)medicine.medRef == null || medicine.amount <= 0)
                {
                    continue;
                }

                AddResource(medicine.medRef, medicine.amount, true, EconomySource.LevelUpGift);
                FlyGift(GiftType.Medicine, medicine.amount, ResourcesHolder.Get().GetSpriteForCure(medicine.medRef), null);
            }
        }
    }

    #endregion

    #region Currencies

    /// <summary>
    /// Adds a currency or experience. Items go through the MedicineRef overload.
    /// </summary>
    public void AddResource(ResourceType type, int amount, EconomySource source, bool updateCounter = true)
    {
        switch (type)
        {
            case ResourceType.Coin:
                AddCoins(amount, source, updateCounter);
                break;
            case ResourceType.Diamonds:
                AddDiamonds(amount, source, updateCounter);
                break;
            case ResourceType.Voucher:
                AddVoucher(amount, source, updateCounter);
                break;
            case ResourceType.Exp:
                AddExperience(amount, source, updateCounter);
                break;
            default:
                Debug.LogWarning("GameState.AddResource: " + type + " is not kept as an amount.");
                break;
        }
    }

    public void AddCoins(int amount, EconomySource source, bool updateCounter = true)
    {
        if (amount <= 0)
        {
            return;
        }

        CoinAmount += amount;
        if (updateCounter)
        {
            shownCoins = CoinAmount;
        }

        ReportEarned(ResourceType.Coin, source, amount);
        NotifyResourceChanged(ResourceType.Coin);
        RefreshCurrencyPanels();
    }

    /// <summary>
    /// Takes coins; false and nothing taken when there are fewer than amount.
    /// </summary>
    public bool RemoveCoins(int amount, EconomySource source, bool updateCounter = true)
    {
        if (amount < 0 || amount > CoinAmount)
        {
            Debug.LogWarning("GameState: cannot take " + amount + " coins, " + CoinAmount + " held (" + source + ").");
            return false;
        }

        if (amount == 0)
        {
            return true;
        }

        CoinAmount -= amount;
        shownCoins = Mathf.Clamp(shownCoins - amount, 0, CoinAmount);
        ReportSpent(ResourceType.Coin, source, amount);
        NotifyResourceChanged(ResourceType.Coin);
        RefreshCurrencyPanels();
        return true;
    }

    public void AddDiamonds(int amount, EconomySource source, bool updateCounter = true)
    {
        if (amount <= 0)
        {
            return;
        }

        DiamondAmount += amount;
        if (updateCounter)
        {
            shownDiamonds = DiamondAmount;
        }

        ReportEarned(ResourceType.Diamonds, source, amount);
        NotifyResourceChanged(ResourceType.Diamonds);
        RefreshCurrencyPanels();
    }

    /// <summary>
    /// Takes diamonds; false and nothing taken when there are fewer than amount.
    /// </summary>
    public bool RemoveDiamonds(int amount, EconomySource source, bool updateCounter = true)
    {
        if (amount < 0 || amount > DiamondAmount)
        {
            Debug.LogWarning("GameState: cannot take " + amount + " diamonds, " + DiamondAmount + " held (" + source + ").");
            return false;
        }

        if (amount == 0)
        {
            return true;
        }

        DiamondAmount -= amount;
        shownDiamonds = Mathf.Clamp(shownDiamonds - amount, 0, DiamondAmount);
        DiamondUsedLately = true;
        ReportSpent(ResourceType.Diamonds, source, amount);
        NotifyResourceChanged(ResourceType.Diamonds);
        RefreshCurrencyPanels();
        return true;
    }

    public void AddVoucher(int amount, EconomySource source, bool updateCounter = true)
    {
        if (amount <= 0)
        {
            return;
        }

        VoucherAmount += amount;
        if (updateCounter)
        {
            shownVouchers = VoucherAmount;
        }

        ReportEarned(ResourceType.Voucher, source, amount);
        NotifyResourceChanged(ResourceType.Voucher);
    }

    /// <summary>
    /// Takes vouchers; false and nothing taken when there are fewer than amount.
    /// </summary>
    public bool RemoveVoucher(int amount, EconomySource source, bool updateCounter = true)
    {
        if (amount < 0 || amount > VoucherAmount)
        {
            Debug.LogWarning("GameState: cannot take " + amount + " vouchers, " + VoucherAmount + " held (" + source + ").");
            return false;
        }

        if (amount == 0)
        {
            return true;
        }

        VoucherAmount -= amount;
        shownVouchers = Mathf.Clamp(shownVouchers - amount, 0, VoucherAmount);
        ReportSpent(ResourceType.Voucher, source, amount);
        NotifyResourceChanged(ResourceType.Voucher);
        return true;
    }

    /// <summary>
    /// Lets the shown counter of a currency catch up by amount (a flying gift landed); it never
    /// shows more than is held. Experience refreshes the level bar.
    /// </summary>
    public void UpdateCounter(ResourceType type, int amount)
    {
        switch (type)
        {
            case ResourceType.Coin:
                shownCoins = Mathf.Clamp(shownCoins + amount, 0, CoinAmount);
                RefreshCurrencyPanels();
                break;
            case ResourceType.Diamonds:
                shownDiamonds = Mathf.Clamp(shownDiamonds + amount, 0, DiamondAmount);
                RefreshCurrencyPanels();
                break;
            case ResourceType.Voucher:
                shownVouchers = Mathf.Clamp(shownVouchers + amount, 0, VoucherAmount);
                break;
            case ResourceType.Exp:
                RefreshLevelBar();
                break;
        }
    }

    /// <summary>
    /// Pays what a feature or an unlock needs: coins, diamonds, vouchers and items, the items
    /// shown leaving from the position. The caller checks beforehand that all is there.
    /// </summary>
    public void RemoveResourcesForFeatures(List<NeededResource> resources, Vector3 position)
    {
        if (resources == null)
        {
            return;
        }

        int index = 0;
        foreach (NeededResource resource in resources)
        {
            if (resource == null || resource.amount <= 0)
            {
                continue;
            }

            switch (resource.resourceType)
            {
                case ResourceType.Coin:
                    RemoveCoins(resource.amount, EconomySource.Other);
                    break;
                case ResourceType.Diamonds:
                    RemoveDiamonds(resource.amount, EconomySource.Other);
                    break;
                case ResourceType.Voucher:
                    RemoveVoucher(resource.amount, EconomySource.Other);
                    break;
                case ResourceType.Medicine:
                    if ((object)resource.medicine != null && GetCure(resource.medicine, resource.amount, EconomySource.Other))
                    {
                        GiftSystem giftSystem = GetGiftSystem();
                        if (giftSystem != null)
                        {
                            giftSystem.CreateItemUsed(position, resource.amount, index * 0.4f, Vector3.zero, Vector3.zero,
                                ResourcesHolder.Get().GetSpriteForCure(resource.medicine));
                        }
                    }
                    break;
                default:
                    Debug.LogWarning("GameState.RemoveResourcesForFeatures: " + resource.resourceType + " cannot be paid.");
                    break;
            }

            index++;
        }
    }

    /// <summary>
    /// Marks a product bought for real money: counted, remembered for IsIAPDone and flagged as
    /// bought lately.
    /// </summary>
    public void AddIAPDone(string productId)
    {
        IAPPurchasesCount++;
        IAPBoughtLately = true;
        if (!string.IsNullOrEmpty(productId))
        {
            iapDoneProducts.Add(productId);
        }
    }

    public bool IsIAPDone(string productId)
    {
        return !string.IsNullOrEmpty(productId) && iapDoneProducts.Contains(productId);
    }

    #endregion

    #region Items

    public int GetCureCount(MedicineRef medicine)
    {
        int amount;
        if ((object)medicine != null && medicines.TryGetValue(medicine, out amount))
        {
            return amount;
        }

        return 0;
    }

    /// <summary>
    /// The amount held, for tooltips; 0 for a missing item.
    /// </summary>
    public int CheckCureCount(MedicineRef medicine)
    {
        if ((object)medicine == null)
        {
            Debug.LogWarning("GameState.CheckCureCount: no item given.");
            return 0;
        }

        return GetCureCount(medicine);
    }

    /// <summary>
    /// Adds items. They are kept even past the storage limit; callers that respect the limit ask
    /// CanAddResource first.
    /// </summary>
    public void AddResource(MedicineRef medicine, int amount, bool _sendAnalytics, EconomySource source)
    {
        if ((object)medicine == null || amount <= 0)
        {
            return;
        }

        medicines[medicine] = GetCureCount(medicine) + amount;
        if (_sendAnalytics)
        {
            ReportItem(EconomyAction.Earn, medicine, source, amount);
        }

        NotifyMedicineChanged(medicine);
    }

    /// <summary>
    /// Takes items; false and nothing taken when fewer than amount are held.
    /// </summary>
    public bool GetCure(MedicineRef medicine, int amount, EconomySource source)
    {
        if ((object)medicine == null || amount < 0)
        {
            return false;
        }

        int held = GetCureCount(medicine);
        if (amount > held)
        {
            Debug.LogWarning("GameState: cannot take " + amount + " of " + medicine + ", " + held + " held (" + source + ").");
            return false;
        }

        if (amount == 0)
        {
            return true;
        }

        if (held == amount)
        {
            medicines.Remove(medicine);
        }
        else
        {
            medicines[medicine] = held - amount;
        }

        ReportItem(EconomyAction.Spend, medicine, source, amount);
        NotifyMedicineChanged(medicine);
        return true;
    }

    /// <summary>
    /// Room left for the item in its storage (the tank for plants) when the whole amount fits,
    /// else zero; the whole amount when the item may overflow or does not take storage room. Zero
    /// or less means it does not fit.
    /// </summary>
    public int CanAddResource(MedicineRef medicine, int amount, bool canOverflow)
    {
        if ((object)medicine == null)
        {
            return 0;
        }

        if (canOverflow || !TakesStorageRoom(medicine))
        {
            return amount;
        }

        int room = medicine.IsMedicineForTankElixir() ? maximimElixirTankAmount - elixirTankAmount : maximimElixirStorageAmount - elixirStorageAmount;
        return room >= amount ? room : 0;
    }

    /// <summary>
    /// The items held, each with its amount.
    /// </summary>
    public IEnumerable<KeyValuePair<MedicineRef, int>> EnumerateResourcesMedRef()
    {
        return medicines.Where(pair => pair.Value > 0).ToList();
    }

    /// <summary>
    /// A random special item of the database.
    /// </summary>
    public MedicineRef GetRandomSpecial()
    {
        List<MedicineDatabaseEntry> specials = ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Special);
        if (specials == null || specials.Count == 0)
        {
            return null;
        }

        return specials[RandomNumber(0, specials.Count)].GetMedicineRef();
    }

    /// <summary>
    /// Whether the items just added let a waiting client start a treatment: Premium for a relax
    /// room client, Normal for a wave client, None when no client became ready.
    /// </summary>
    public CosmeticReadyIndicatorType CheckIfShouldShowPatientReadyFloatIcon(MedicineRef medicine, int amount)
    {
        if ((object)medicine == null)
        {
            return CosmeticReadyIndicatorType.None;
        }

        int held = GetCureCount(medicine);
        CosmeticReadyIndicatorType result = CosmeticReadyIndicatorType.None;
        foreach (HospitalCharacterInfo patient in HospitalDataHolder.Instance.Patients)
        {
            foreach (BeautyPackElement element in patient.BeautyPack.GetAllBeautyPackElements())
            {
                if (element.diagnoseStage != DiagnoseStage.Diagnose || element.requiredCures == null)
                {
                    continue;
                }

                bool needsMedicine = false;
                bool hasAll = true;
                foreach (BeautyPackElementRequiredCure cure in element.requiredCures)
                {
                    if (cure == null || cure.Med == null)
                    {
                        continue;
                    }

                    MedicineRef required = cure.Med.GetMedicineRef();
                    if (required == medicine)
                    {
                        // Ready now, and was short of this item before it was added.
                        needsMedicine = held >= cure.Amount && held - amount < cure.Amount;
                    }

                    if (GetCureCount(required) < cure.Amount)
                    {
                        hasAll = false;
                    }
                }

                if (needsMedicine && hasAll)
                {
                    if (patient.GetClientWaveType() == DiagRoomType.Default)
                    {
                        return CosmeticReadyIndicatorType.Premium;
                    }

                    result = CosmeticReadyIndicatorType.Normal;
                }
            }
        }

        return result;
    }

    private void NotifyMedicineChanged(MedicineRef medicine)
    {
        if (onMedicineAmountChanged != null)
        {
            onMedicineAmountChanged(medicine);
        }

        NotificationCenter.Instance.ResourceAmountChanged.Invoke(new ResourceAmountChangedEventArgs(medicine.ToString()));
    }

    /// <summary>
    /// Enhancements and fake items take no room in the storages.
    /// </summary>
    private static bool TakesStorageRoom(MedicineRef medicine)
    {
        return medicine.type != MedicineType.Enhanced && medicine.type != MedicineType.Fake;
    }

    #endregion

    #region Storages

    /// <summary>
    /// Items in the storage (everything not kept in the tank that takes room).
    /// </summary>
    public int elixirStorageAmount
    {
        get { return CountStored(false); }
    }

    /// <summary>
    /// Items in the tank.
    /// </summary>
    public int elixirTankAmount
    {
        get { return CountStored(true); }
    }

    /// <summary>
    /// Capacity of the storage at its level; MiscConfig's base value while no storage is built.
    /// </summary>
    public int maximimElixirStorageAmount
    {
        get
        {
            if (ElixirStore != null)
            {
                return ElixirStore.GetAmountOnLevel(false);
            }

            return MiscConfig.MiscConfigValues != null ? MiscConfig.MiscConfigValues.elixirStorageBaseValue : MiscConfig.elixirStorageBaseValueFallback;
        }
    }

    /// <summary>
    /// Capacity of the tank at its level; MiscConfig's base value while no tank is built.
    /// </summary>
    public int maximimElixirTankAmount
    {
        get
        {
            if (ElixirTank != null)
            {
                return ElixirTank.GetAmountOnLevel(false);
            }

            return MiscConfig.MiscConfigValues != null ? MiscConfig.MiscConfigValues.elixirTankBaseValue : MiscConfig.elixirTankBaseValueFallback;
        }
    }

    public bool CanAddAmountForElixirStorage(int amount)
    {
        return elixirStorageAmount + amount <= maximimElixirStorageAmount;
    }

    public bool CanAddAmountForTankStorage(int amount)
    {
        return elixirTankAmount + amount <= maximimElixirTankAmount;
    }

    private int CountStored(bool tank)
    {
        int count = 0;
        foreach (KeyValuePair<MedicineRef, int> pair in medicines)
        {
            if (TakesStorageRoom(pair.Key) && pair.Key.IsMedicineForTankElixir() == tank)
            {
                count += pair.Value;
            }
        }

        return count;
    }

    #endregion

    #region Extra gifts

    /// <summary>
    /// After a collect: with extraGiftChancePercent, a random special item of the target's kind
    /// (storage, tank or obstacle tools, or any of them) flies from the position and is added.
    /// </summary>
    public void UpdateExtraGift(Vector3 position, bool isCoinOrExp = false, SpecialItemTarget target = SpecialItemTarget.All)
    {
        if (extraGiftChancePercent <= 0 || RandomNumber(0, 100) >= extraGiftChancePercent)
        {
            return;
        }

        GiveExtraGift(position, target);
    }

    /// <summary>
    /// After collecting an income station: with the station's bonus chance in percent, a random
    /// special item flies from the position and is added.
    /// </summary>
    public void UpdateExtraGiftFromIncome(int bonusSpawnPercentage, Vector3 position)
    {
        if (bonusSpawnPercentage <= 0 || RandomNumber(0, 100) >= bonusSpawnPercentage)
        {
            return;
        }

        GiveExtraGift(position, SpecialItemTarget.All);
    }

    private void GiveExtraGift(Vector3 position, SpecialItemTarget target)
    {
        int[] ids;
        switch (target)
        {
            case SpecialItemTarget.Storage:
                ids = StorageToolIds;
                break;
            case SpecialItemTarget.Tank:
                ids = TankToolIds;
                break;
            case SpecialItemTarget.RemovingTools:
                ids = RemovingToolIds;
                break;
            default:
                ids = StorageToolIds.Concat(TankToolIds).Concat(RemovingToolIds).Concat(UniversalToolIds).ToArray();
                break;
        }

        List<MedicineDatabaseEntry> specials = ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Special);
        List<MedicineRef> candidates = new List<MedicineRef>();
        foreach (MedicineDatabaseEntry entry in specials)
        {
            MedicineRef special = entry.GetMedicineRef();
            if (special != null && ids.Contains(special.id))
            {
                candidates.Add(special);
            }
        }

        if (candidates.Count == 0)
        {
            return;
        }

        MedicineRef gift = candidates[RandomNumber(0, candidates.Count)];
        AddResource(gift, 1, true, EconomySource.BonusItem);
        GiftSystem giftSystem = GetGiftSystem();
        if (giftSystem != null)
        {
            giftSystem.CreateGiftParticle(GiftType.Special, position, 1, 0.5f, GIFT_FLY_TIME, Vector3.one, Vector3.one,
                ResourcesHolder.Get().GetSpriteForCure(gift));
        }
    }

    /// <summary>
    /// The gifts of a box, rolled from GiftConfig for the player's level: coins, diamonds,
    /// storage tools, obstacle tools, universal tools and an enhancement, each entry a chance
    /// (in percent, or as a fraction up to 1) with a min and max amount. Without GiftConfig it is
    /// read from the database default; empty without either.
    /// </summary>
    public List<GiftReward> GetGiftRandomRewards(AlgorithmHolder.AlgorithmGiftPackType packType, EconomySource source, string tag)
    {
        List<GiftReward> rewards = new List<GiftReward>();
        if (GiftConfig.giftValues == null)
        {
            GiftConfig.Initialize(ResourcesHolder.Get().algorithmHolderDatabase.GetDefaultGiftConfigFallback());
        }
        GiftConfig.GiftConfigValueData values = GiftConfig.giftValues;
        if (values == null)
        {
            Debug.LogWarning("GameState.GetGiftRandomRewards: no gift config; the " + packType + " " + tag + " is empty.");
            return rewards;
        }

        int level = actualLevel;
        int amount;
        if (TryRoll(() => values.GetChapterCoinsForLevel(level), out amount))
        {
            rewards.Add(new GiftRewardCoin(amount));
        }

        if (TryRoll(() => values.GetChapterDiamondsForLevel(level), out amount))
        {
            rewards.Add(new GiftRewardDiamond(amount));
        }

        if (TryRoll(() => values.GetChapterStorageToolsForLevel(level), out amount))
        {
            int[] ids = StorageToolIds.Concat(TankToolIds).ToArray();
            rewards.Add(new GiftRewardMixture(amount, new MedicineRef(MedicineType.Special, ids[RandomNumber(0, ids.Length)])));
        }

        if (TryRoll(() => values.GetChapterObstacleToolForLevel(level), out amount))
        {
            rewards.Add(new GiftRewardMixture(amount, new MedicineRef(MedicineType.Special, RemovingToolIds[RandomNumber(0, RemovingToolIds.Length)])));
        }

        if (TryRoll(() => values.GetChapterUniversalToolsForLevel(level), out amount))
        {
            rewards.Add(new GiftRewardMixture(amount, new MedicineRef(MedicineType.Special, UniversalToolIds[RandomNumber(0, UniversalToolIds.Length)])));
        }

        if (TryRoll(() => values.GetGiftChapterEnhancedResourcesDataForLevel(level), out amount))
        {
            List<MedicineRef> enhanced = ResourcesHolder.Get().GetEnhancedItemsOnCurrentLevel();
            if (enhanced != null && enhanced.Count > 0)
            {
                rewards.Add(new GiftRewardMixture(amount, enhanced[RandomNumber(0, enhanced.Count)]));
            }
        }

        foreach (GiftReward reward in rewards)
        {
            reward.EconomySource = source;
        }

        return rewards;
    }

    /// <summary>
    /// Rolls a "chance, min, max" entry; false when it is missing, unreadable or the roll fails.
    /// </summary>
    private static bool TryRoll(Func<int[]> getParameters, out int amount)
    {
        amount = 0;
        int[] parameters;
        try
        {
            parameters = getParameters();
        }
        catch (Exception ex)
        {
            Debug.LogWarning("GameState: gift config entry missing: " + ex.Message);
            return false;
        }

        if (parameters == null || parameters.Length < 3)
        {
            return false;
        }

        int chance = parameters[0] <= 1 ? parameters[0] * 100 : parameters[0];
        if (RandomNumber(0, 100) >= chance)
        {
            return false;
        }

        amount = RandomNumber(parameters[1], parameters[2] + 1);
        return amount > 0;
    }

    #endregion

    #region Counters and flags

    public int GetRelaxRoomRandomizedCounter(string roomTag)
    {
        int counter;
        return relaxRoomRandomizedCounters.TryGetValue(roomTag ?? string.Empty, out counter) ? counter : 0;
    }

    public void AddRelaxRoomToRandomizedCounter(string roomTag, int amount)
    {
        string key = roomTag ?? string.Empty;
        relaxRoomRandomizedCounters[key] = GetRelaxRoomRandomizedCounter(key) + amount;
    }

    public void SetNewWaveForRoom(DiagRoomType diagRoomType)
    {
        roomsWithNewWave.Add(diagRoomType);
    }

    public void RemoveNewWaveForRoom(DiagRoomType diagRoomType)
    {
        roomsWithNewWave.Remove(diagRoomType);
    }

    public bool IsRoomHasNewWave(DiagRoomType diagRoomType)
    {
        return roomsWithNewWave.Contains(diagRoomType);
    }

    /// <summary>
    /// Counts a help given to a friend.
    /// </summary>
    public void IncrementHelpsCounter()
    {
        helpsCounter++;
    }

    /// <summary>
    /// Puts decorations into the player's inventory.
    /// </summary>
    public void AddToObjectStored(ShopRoomInfo info, int amount)
    {
        if (info == null || amount <= 0)
        {
            return;
        }

        int held;
        StoredObjects.TryGetValue(info.Tag, out held);
        StoredObjects[info.Tag] = held + amount;
    }

    /// <summary>
    /// Records that the "new" badge of the shop item was seen, so it is not shown again.
    /// </summary>
    public void RemoveBadge(Rotations rotations)
    {
        if (rotations != null && rotations.infos != null && !string.IsNullOrEmpty(rotations.infos.Tag))
        {
            seenBadges.Add(rotations.infos.Tag);
        }
    }

    /// <summary>
    /// True when the "new" badge of the shop item with the tag was seen.
    /// </summary>
    public bool IsBadgeSeen(string tag)
    {
        return !string.IsNullOrEmpty(tag) && seenBadges.Contains(tag);
    }

    #endregion

    #region Save

    /// <summary>
    /// Takes the player's state from the save. The time since the save was written becomes
    /// ReturnTime and IndependentTimeInterval, and the shown counters start at the amounts held.
    /// </summary>
    public void Load(Hospital.Save save)
    {
        if (save == null)
        {
            Debug.LogError("GameState.Load: no save.");
            return;
        }

        HospitalName = save.HospitalName ?? string.Empty;
        actualLevel = Mathf.Max(1, save.Level);
        ExperienceAmount = Mathf.Max(0, save.ExperienceAmount);
        CoinAmount = Mathf.Max(0, save.CoinAmount);
        DiamondAmount = Mathf.Max(0, save.DiamondAmount);
        VoucherAmount = Mathf.Max(0, save.VoucherAmount);

        medicines.Clear();
        if (save.Elixirs != null)
        {
            foreach (string entry in save.Elixirs)
            {
                LoadElixir(entry);
            }
        }

        StoredObjects.Clear();
        if (!string.IsNullOrEmpty(save.StoredItems))
        {
            foreach (string entry in save.StoredItems.Split(';'))
            {
                string[] parts = entry.Split('/');
                int count;
                if (parts.Length == 2 && !string.IsNullOrEmpty(parts[0]) && int.TryParse(parts[1], out count) && count > 0)
                {
                    StoredObjects[parts[0]] = count;
                }
            }
        }

        PersonalFriendCode = save.PersonalFriendCode ?? string.Empty;
        RandomFriendsIds = save.RandomFriendsIds != null ? new List<string>(save.RandomFriendsIds) : new List<string>();
        RandomFriendsTimestamp = save.RandomFriendsTimestamp;
        lastFBLoginPopupOpened = save.LastFBLoginPopupOpened > 0 ? (long)save.LastFBLoginPopupOpened : -1;
        NoMoreRemindFBConnection = save.NoMoreRemindFBConnection;
        EverLoggedInFB = save.EverLoggedInFB;
        FBRewardConnectionClaimed = save.FBRewardConnectionClaimed;
        IAPPurchasesCount = save.IAPPurchasesCount;
        IAPBoughtLately = save.IAPBoughtLately;
        FirstPremiumClientStepCompleted = save.FirstPremiumClientStepCompleted;
        IsConciergeTutorialCompleted = save.IsConciergeTutorialCompleted;
        HomePharmacyVisited = save.HomePharmacyVisited;
        SmallTalkCounter = save.SmallTalkCounter;
        helpsCounter = save.HelpsCounter;

        float away = save.saveDateTime > 0 ? (float)Math.Max(0d, ServerTime.getTime() - save.saveDateTime) : 0f;
        ReturnTime = away;
        IndependentTimeInterval = away;
        DiamondUsedLately = false;

        lastSpawnedPatientLevel = actualLevel;
        lastGiftedLevel = actualLevel;
        relaxRoomRandomizedCounters.Clear();
        roomsWithNewWave.Clear();
        MedicinePermutationsList.Clear();
        LastMedicineRndPool.Clear();

        shownCoins = CoinAmount;
        shownDiamonds = DiamondAmount;
        shownVouchers = VoucherAmount;
        RefreshCurrencyPanels();
    }

    /// <summary>
    /// Writes the player's state into the save.
    /// </summary>
    public void Save(Hospital.Save save)
    {
        if (save == null)
        {
            Debug.LogError("GameState.Save: no save.");
            return;
        }

        save.HospitalName = HospitalName;
        save.Level = actualLevel;
        save.ExperienceAmount = ExperienceAmount;
        save.CoinAmount = CoinAmount;
        save.DiamondAmount = DiamondAmount;
        save.VoucherAmount = VoucherAmount;

        save.Elixirs = new List<string>();
        foreach (KeyValuePair<MedicineRef, int> pair in medicines)
        {
            if (pair.Value > 0)
            {
                save.Elixirs.Add((100 * (int)pair.Key.type + pair.Key.id).ToString(CultureInfo.InvariantCulture) + "+" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        StringBuilder stored = new StringBuilder();
        foreach (KeyValuePair<string, int> pair in StoredObjects)
        {
            if (pair.Value <= 0)
            {
                continue;
            }

            if (stored.Length > 0)
            {
                stored.Append(';');
            }

            stored.Append(pair.Key);
            stored.Append('/');
            stored.Append(pair.Value.ToString(CultureInfo.InvariantCulture));
        }

        save.StoredItems = stored.ToString();
        save.PersonalFriendCode = PersonalFriendCode;
        save.RandomFriendsIds = RandomFriendsIds != null ? new List<string>(RandomFriendsIds) : new List<string>();
        save.RandomFriendsTimestamp = RandomFriendsTimestamp;
        save.LastFBLoginPopupOpened = lastFBLoginPopupOpened > 0 ? lastFBLoginPopupOpened : 0;
        save.NoMoreRemindFBConnection = NoMoreRemindFBConnection;
        save.EverLoggedInFB = EverLoggedInFB;
        save.FBRewardConnectionClaimed = FBRewardConnectionClaimed;
        save.IAPPurchasesCount = IAPPurchasesCount;
        save.IAPBoughtLately = IAPBoughtLately;
        save.FirstPremiumClientStepCompleted = FirstPremiumClientStepCompleted;
        save.IsConciergeTutorialCompleted = IsConciergeTutorialCompleted;
        save.HomePharmacyVisited = HomePharmacyVisited;
        save.SmallTalkCounter = SmallTalkCounter;
        save.HelpsCounter = helpsCounter;
    }

    /// <summary>
    /// One "key+amount" entry, key = type * 100 + id. Unreadable entries are logged and skipped.
    /// </summary>
    private void LoadElixir(string entry)
    {
        if (string.IsNullOrEmpty(entry))
        {
            return;
        }

        string[] parts = entry.Split('+');
        int key;
        int amount;
        if (parts.Length != 2 || !int.TryParse(parts[0], out key) || !int.TryParse(parts[1], out amount) || key < 0)
        {
            Debug.LogWarning("GameState.Load: unreadable item entry " + entry);
            return;
        }

        MedicineType type = (MedicineType)(key / 100);
        if (!Enum.IsDefined(typeof(MedicineType), type) || amount <= 0)
        {
            Debug.LogWarning("GameState.Load: unknown item entry " + entry);
            return;
        }

        MedicineRef medicine = new MedicineRef(type, key % 100);
        medicines[medicine] = GetCureCount(medicine) + amount;
    }

    #endregion

    #region HUD, analytics, helpers

    private void RefreshCurrencyPanels()
    {
        HUDPanelUI hud = GetHud();
        if (hud == null)
        {
            return;
        }

        CurrencyPanelUI softPanel = hud.GetSoftCurrencyPanel();
        if (softPanel != null)
        {
            softPanel.SetAmountText(shownCoins.ToString());
        }

        CurrencyPanelUI hardPanel = hud.GetHardCurrencyPanel();
        if (hardPanel != null)
        {
            hardPanel.SetAmountText(shownDiamonds.ToString());
        }
    }

    private void RefreshLevelBar()
    {
        HUDPanelUI hud = GetHud();
        if (hud == null || !hud.gameObject.activeInHierarchy)
        {
            return;
        }

        try
        {
            hud.SetLevelProgressIndicator(ExperienceAmount, GetExpForLevel(actualLevel), actualLevel);
        }
        catch (Exception ex)
        {
            if (!hudWarningLogged)
            {
                hudWarningLogged = true;
                Debug.LogWarning("GameState: the HUD level bar cannot be shown: " + ex.Message);
            }
        }
    }

    private static HUDPanelUI GetHud()
    {
        if (UIController_MBF.get == null)
        {
            return null;
        }

        HUDPanelUI hud = UIController_MBF.get.HUDPanelUI;
        return hud != null ? hud : null;
    }

    private static GiftSystem GetGiftSystem()
    {
        ReferenceHolder holder = ReferenceHolder.Get(true);
        if (holder == null || holder.giftSystem == null)
        {
            return null;
        }

        return holder.giftSystem;
    }

    private void FlyGift(GiftType type, int amount, Sprite sprite, Action onLanded)
    {
        GiftSystem giftSystem = GetGiftSystem();
        if (giftSystem == null)
        {
            if (onLanded != null)
            {
                onLanded();
            }

            return;
        }

        giftSystem.CreateGiftParticleUI(type, Vector3.zero, amount, 0f, GIFT_FLY_TIME, Vector3.one, Vector3.one, sprite, null, onLanded);
    }

    private static GiftType GetGiftType(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Coin:
                return GiftType.Coin;
            case ResourceType.Diamonds:
                return GiftType.Diamond;
            case ResourceType.Exp:
                return GiftType.Exp;
            case ResourceType.Voucher:
                return GiftType.Voucher;
            default:
                return GiftType.Default;
        }
    }

    private static void NotifyResourceChanged(ResourceType type)
    {
        NotificationCenter.Instance.ResourceAmountChanged.Invoke(new ResourceAmountChangedEventArgs(type.ToString()));
    }

    private static void ReportEarned(ResourceType type, EconomySource source, int amount)
    {
        if (DeltaDNAController.instance != null)
        {
            DeltaDNAController.instance.ReportInGameItem(EconomyAction.Earn, type, source, amount);
        }
    }

    private static void ReportSpent(ResourceType type, EconomySource source, int amount)
    {
        if (DeltaDNAController.instance != null)
        {
            DeltaDNAController.instance.ReportInGameItem(EconomyAction.Spend, type, source, amount);
        }
    }

    private static void ReportItem(EconomyAction action, MedicineRef medicine, EconomySource source, int amount)
    {
        if (DeltaDNAController.instance != null)
        {
            DeltaDNAController.instance.ReportInGameItem(action, source, amount, medicine.type, medicine.id);
        }
    }

    #endregion
}
