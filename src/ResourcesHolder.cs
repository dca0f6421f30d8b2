/*
 * Holds one shared set of inspector-assigned prefabs, sprites, materials and data assets, and
 * answers queries against the medicine database and the map's machine list. Awake registers the
 * first instance in a static field that Get returns; Start then requires the medicine database to
 * initialize. Medicine lookups index medicines.cures by the integer value of a MedicineType and
 * then the entry by id. Many of them filter against GameState.Get().actualLevel and drop entries
 * whose minimumLevel is -2. Sprite lookups map enum keys to sprites through serialized lists or a
 * switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using IsoEngine;
using UnityEngine;

public class ResourcesHolder : MonoBehaviour
{
    /// <summary>
    /// Shared instance that Get returns; it stays null until the first ResourcesHolder runs Awake.
    /// </summary>
    private static ResourcesHolder val;
    

    /// <summary>
    /// Fifty slots, all null until filled; fillPool shows how a pool array gets one inactive
    /// instance per slot.
    /// </summary>
    public GameObject[] BubblePool = new GameObject[50];

    public GameObject RotateButton;
    public GameObject RemoveButton;
    public GameObject DoctorHoverButton;
    public GameObject ProductionHoverButton;

    public GameObject HoldingPanel;
    public GameObject ProgressBar;
    public GameObject BuyWithDiamondsButton;
    public GameObject ParticleUnpack;
    public GameObject ParticleUnpackVIP;
    public GameObject ParticleExpand;
    public GameObject ParticleCover;
    public GameObject ParticleReceptionOpen;


    public GameObject ParticleCure;
    public GameObject ParticleBedPatientCured;

    public GameObject ParticleRemovableDecoration;
    public GameObject ParticleRemovableDecorationTree;
    public GameObject ParticleRemovableDecorationBush;
    public GameObject ParticleRemovableDecorationRock;
    public GameObject ParticleRemovingFlora;
    public GameObject ParticleDiamondBuilding;
    public GameObject DraggableDrawerItem;
    public GameObject UnanchorArrow;

    public Sprite[] storageSprites;


    public Sprite coinSprite;
    public Sprite coinsPileSprite;
    public Sprite diamondSprite;
    public Sprite adSprite;
    public Sprite speedupIconSprite;
    
    public Sprite diamondsPileSprite;
    public Sprite decorationStoredSprite;
    public Sprite ProbeTableToolSprite;
    public Sprite PatchHelpSignSprite;

    public Sprite ProbeSelectionEmpty;
    public Sprite ProbeSelectionFull;

    public Sprite friendsDefaultAvatar;

    public Sprite queueIndicatorParticle;

    public Sprite voucherSprite;

    public GameObject wisePrefab;
    public GameObject CureIndicator;

    public Material GrayscaleMaterial;
    public GameObject ZzzDocPrefab;
    

    public GameObject PatientHappyPrefab;
    public GameObject floorPainting;

    public GameObject cabPrefab;
    public GameObject landExpandSignPrefab;

    public GameObject LandExpansionFireworks;
    public GameObject LandExpand_Particles;

    public Sprite[] ShopCategories;

    /// <summary>
    /// Lookups index cures by (int)MedicineType, so the order of this list decides which group each
    /// type maps to; Start throws if InitializeDatabase returns false.
    /// </summary>
    [SerializeField]
    public MedicineDatabase medicines;

    public LevelUpGifts levelUpGifts;

    public BoosterDatabase boosterDatabase;

    public CustomizableHospitalFlagDatabase flagsDatabase;

    public CustomizableHospitalSignDatabase signsDatabase;

    public BadgeSystem.BadgeSystemData badgeSystemData;

    public BoxAssetsDatabase boxAssetsDatabase;

    public AlgorithmHolderValuesDatabase algorithmHolderDatabase;

    public StoryCharactersDatabase storyCharactersDatabase;

    [SerializeField]
    public StateAnimationControllerDatabase stateAnimationController;

    [SerializeField]
    public FallbackConfigManagerData fallbackConfigManagerData;

    public List<Vector2i> SpawnPoints;

    public Sprite buildableArrow;
    public Sprite occupiedArrow;

    [Header("Materials")] public Material activeBorder;
    public Material buildableBorder;
    public Material collisionBorder;
    public Material mutalPathBorder;
    public Material highlightBorder;
    public Material drawerDragableOwnColorMaterial;
    public Material drawerDragableDefaultColorMaterial;

    public GameObject VipPopupPrefab;

    public GameObject bordersPrefab;

    public GameObject badgePrefab;
    [SerializeField] private GameObject bubblePrefab;

    [SerializeField] public FrameData frameData;

    public List<RoomCharacterInfo> NursePaths;

    [Header("HelpBadgeBackgrounds")] public Sprite plantationBadgeBackground;
    public Sprite epidemyBadgeBackground;
    public Sprite treatmentBadgeBackground;

    [Header("ClientCard")] public Sprite clientCardTimeIcon;
    public Sprite clientCardArrowIcon;

    [Header("LockitReferences")]
    public MyBeautyFactoryLockitReferences lockitTerms;

    public LocalizationTermHolder LocHolder;

    public GameObject MailBox;

    [Header("Settings")] public List<Sprite> settingsCategoryIcon;

    [Header("Social")] public Sprite helpRequest;
    public List<Sprite> socialIcon;
    public List<Sprite> mailboxIcon;
    public Sprite addFriendsIcon;
    public Sprite collectAllGiftsIcon;

    [Header("Customer Avatar")] public GameObject MaleCustomerAvatar;
    public GameObject FemaleCustomerAvatar;


    /// <summary>
    /// Scanned in order by GetCalendarDayImage, so if a giftImage appears twice the first entry's
    /// sprite wins.
    /// </summary>
    [Header("Calendar")]
    [SerializeField] private List<CalendarDayData> calendarDayData;
    [Serializable]
    public class CalendarDayData
    {
        [SerializeField] public CalendarConfig.GiftImage giftImage;
        [SerializeField] public Sprite img;
    }

    [Header("Hint Flower Icon")] public Sprite hntNormalClientFlowerIcon;
    public Sprite hntPremiumClientFlowerIcon;

    /// <summary>
    /// GetRandomHealingParticles picks from this list, and an empty list makes it return null.
    /// </summary>
    [Header("Healing Particles")] 
    [SerializeField]
    private List<GameObject> healingParticles = new List<GameObject>();

    [Header("Placeholders")] 
    public Sprite ClientNotes;


    [Header("Storage Icons")] 
    public Sprite plantStorageIcon; 
    public Sprite warehauseIcon; 
    
    
    [Header("Story Icons")]
    public Sprite uiversalTaskIcon;

    [Header("Ads")]
    [SerializeField] 
    public Sprite RemoveForAdSprite;
    
    /// <summary>
    /// May be null; GetFirstPurchaseLabelSprite checks for that before scanning, and the first
    /// entry with a matching tag wins.
    /// </summary>
    [Header("IAP shop")]
    [SerializeField]
    List<FirstPurchaseLabelData> firstPurchaseLabels;
    [Serializable]
    public class FirstPurchaseLabelData
{
        public IAPShopFirstPurchaseLabelColor tag;
        public Sprite label;
    }

    [Header("Concierge Enhancements")]
    [SerializeField] public Sprite basicGift;
    [SerializeField] public Sprite specialGift;
    [SerializeField] public Sprite finestGift;


    /// <summary>
    /// Returns whatever Awake stored, which is null before any instance has woken.
    /// </summary>
    public static ResourcesHolder Get()
    {
        return val;
    }

    /// <summary>
    /// A second instance destroys its whole GameObject, not just this component, and the first
    /// registered instance stays in val.
    /// </summary>
    public void Awake()
    {
        if (val != null && val != this)
        {
            Debug.LogWarning("Multiple instances of ResourceHolder were found!");
            Destroy(this.gameObject);
        }
        else
        {
            val = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after Awake, so the instance is already registered; a false result from
        // InitializeDatabase becomes an IsoException.
        if (!medicines.InitializeDatabase())
        {
            throw new IsoException("MedicineDatabase was not properly initialized, look above for details");
        }
    }

    /// <summary>
    /// Returns null for an empty list; otherwise picks a uniform index in [0, Count).
    /// </summary>
    public GameObject GetRandomHealingParticles()
    {
        if (healingParticles.Count == 0)
        {
            return null; 
        }
        else
        {
            System.Random rnd = new System.Random();
            // Next's upper bound is exclusive, so with 3 particles idx is 0, 1 or 2.
            int idx =  rnd.Next(0, healingParticles.Count);
            return healingParticles[idx]; 
        }
        
        
    }

    /// <summary>
    /// Flattens every entry of every cure group in database order, with no level or -2 filter.
    /// </summary>
    public List<MedicineDatabaseEntry> GetMedicines()
    {
        return medicines.cures.SelectMany(x => { return x.medicines.Where(y => true); }).ToList();
    }

    /// <summary>
    /// Keeps entries whose minimumLevel is at most the player's level. The -2 test is separate
    /// because -2 would otherwise pass whenever actualLevel is -2 or higher.
    /// </summary>
    public List<MedicineDatabaseEntry> EnumerateKnownMedicines()
    {
        return medicines.cures.SelectMany(
            x => { 
                return x.medicines.Where(y =>
                {return  y.minimumLevel <= GameState.Get().actualLevel && y.minimumLevel != -2; }); 
            }).ToList();
    }

    /// <summary>
    /// Keeps unlocked entries from groups other than Fake, Special and Enhanced that list
    /// diagRoomType in diagRooms. Both time limits apply, so the smaller one governs: with
    /// maxProductionTime 60 and tMax 45.5, a ProductionTime of 45 is kept and 50 is dropped.
    /// </summary>
    public List<MedicineDatabaseEntry> EnumerateKnownMedicines(DiagRoomType diagRoomType, int maxProductionTime, float tMax)
    {
        IEnumerable<MedicineDatabaseEntry> enumerable = medicines.cures
            .Where(x => x.type != MedicineType.Fake 
                        && x.type != MedicineType.Special
                        && x.type != MedicineType.Enhanced)
            .SelectMany(x =>
            {
                return x.medicines.Where(y =>
                {
                    return y.minimumLevel <= GameState.Get().actualLevel 
                           && y.minimumLevel != -2
                           && CheckMedicineEntryIsInBeautyPack(y, diagRoomType)
                           && y.ProductionTime <= maxProductionTime 
                           && y.ProductionTime <= tMax;
                });
            });
        // ToList is where the deferred query runs, so GameState.Get() is read once for each entry
        // at this point.
        return enumerable is not null ? enumerable.ToList() : null;
    }

    /// <summary>
    /// Returns null at once for dentistRoom. Otherwise it finds unlocked entries tied to the room,
    /// including those in Enhanced groups, and returns producedIn of the first one by group order
    /// and then entry order.
    /// </summary>
    public ShopRoomInfo GetDedicatedMedicineProductionBuildingForDiagRoomType(DiagRoomType diagRoomType)
    {
        if (diagRoomType == DiagRoomType.dentistRoom)
        {
            return null;
        }

        IEnumerable<MedicineDatabaseEntry> enumerable = medicines.cures
            .Where(x => x.type != MedicineType.Fake 
                        && x.type != MedicineType.Special)
            .SelectMany(x =>
            {
                return x.medicines.Where(y =>
                {
                    return y.minimumLevel <= GameState.Get().actualLevel 
                           && y.minimumLevel != -2 
                           && y.diagRooms != null
                           && y.diagRooms.Contains(diagRoomType);
                });
            });
        if (enumerable is null)
        {
            return null;
        }

        var medicineCures = enumerable.ToList();
        // No matching entry means there is no building to report, so the method returns null.
        if (medicineCures.Count == 0)
        {
            return null;
        }
        return medicineCures[0].producedIn;
    }

    /// <summary>
    /// Keeps unlocked entries with a null or empty diagRooms list, which are exactly the entries
    /// the room overload of EnumerateKnownMedicines never returns. The type and time filters are
    /// the same as in that overload.
    /// </summary>
    public List<MedicineDatabaseEntry> EnumerateUniversalKnownMedicines(int maxProductionTime, float tMax)
    {
        IEnumerable<MedicineDatabaseEntry> enumerable = medicines.cures
            .Where(x => x.type != MedicineType.Fake 
                        && x.type != MedicineType.Special
                        && x.type != MedicineType.Enhanced )
            .SelectMany(x =>
        {
            return x.medicines.Where(y =>
            {
                return y.minimumLevel <= GameState.Get().actualLevel 
                       && y.minimumLevel != -2 
                       && (y.diagRooms == null || (y.diagRooms != null && y.diagRooms.Count == 0))
                       && y.ProductionTime <= maxProductionTime
                       && y.ProductionTime <= tMax;
            });
        });
        return enumerable is not null ? enumerable.ToList() : null;
    }
    
    /// <summary>
    /// Returns true only when the entry is non-null, has a non-empty diagRooms list and one of its
    /// elements equals diagRoomType; everything else returns false.
    /// </summary>
    private bool CheckMedicineEntryIsInBeautyPack(MedicineDatabaseEntry medEntry, DiagRoomType diagRoomType)
    {
        if (medEntry != null && medEntry.diagRooms != null && medEntry.diagRooms.Count > 0)
        {
            for (int i = 0; i < medEntry.diagRooms.Count; i++)
            {
                if (medEntry.diagRooms[i] == diagRoomType)
                {
                    return true;
                }
            }
        }
        

        return false;
    }

    /// <summary>
    /// A null cure returns null. Otherwise the group is chosen by (int)cure.type and the entry by
    /// cure.id, and an index out of range throws.
    /// </summary>
    public Sprite GetSpriteForCure(MedicineRef cure)
    {
        return cure == null ? null : medicines.cures[(int) cure.type].medicines[cure.id].image;
    }

    /// <summary>
    /// Same lookup using raw indices, with no null handling.
    /// </summary>
    public Sprite GetSpriteForCure(int type, int id)
    {
        return medicines.cures[type].medicines[id].image;
    }

    /// <summary>
    /// The stored Name is a localization key passed to I2's ScriptLocalization.Get;
    /// GetKeyNameForCure returns that key unchanged. A null cure throws here.
    /// </summary>
    public string GetNameForCure(MedicineRef cure)
    {
        return I2.Loc.ScriptLocalization.Get(medicines.cures[(int) cure.type].medicines[cure.id].Name);
    }

    public string GetKeyNameForCure(MedicineRef cure)
    {
        return medicines.cures[(int)cure.type].medicines[cure.id].Name;
    }

    public int GetLvlForCure(MedicineRef cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id].minimumLevel;
    }

    /// <summary>
    /// Only the level comparison is applied here; the -2 exclusion used by the list queries is not.
    /// </summary>
    public bool IsMedicineUnlocked(MedicineRef cure)
    {
        return GetLvlForCure(cure) <= GameState.Get().actualLevel;
    }

    public bool GetIsTankStorageCure(MedicineRef cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id].isTankStorageItem;
    }

    public int GetEXPForCure(MedicineRef cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id].EXP;
    }

    /// <summary>
    /// Like the other per-cure getters, this returns the raw field; nothing here relates the min,
    /// default and max prices to each other.
    /// </summary>
    public int GetMinPriceForCure(MedicineRef cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id].minPrice;
    }

    public int GetDefaultPriceForCure(MedicineRef cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id].defaultPrice;
    }

    public int GetMaxPriceForCure(MedicineRef cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id].maxPrice;
    }

    public int GetDiamondPriceForCure(MedicineRef cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id].DiamondPrice;
    }

    /// <summary>
    /// The as cast gives null when the entry is not a BaseElixirInfo, and the method then returns
    /// null. Otherwise percent goes straight to GetSpriteForTable.
    /// </summary>
    public Sprite GetTableSpriteForBaseElixir(MedicineRef baseElixir, float percent)
    {
        var elixir = medicines.cures[(int) baseElixir.type].medicines[baseElixir.id] as BaseElixirInfo;
        if (elixir == null) return null;
        return elixir.GetSpriteForTable(percent);
    }
    
    /// <summary>
    /// Unlike the elixir variant, a null reference returns null before any indexing.
    /// </summary>
    public Sprite GetPlantSpriteForBasePlant(MedicineRef basePlant, float percent)
    {
        if (basePlant == null) return null;
        var plant = medicines.cures[(int) basePlant.type].medicines[basePlant.id] as BasePlantInfo;
        if (plant == null) return null;
        return plant.GetSpriteForPlant(percent);
    }

    public Sprite GetDeadPlantSprite(MedicineRef basePlant)
    {
        // A non-plant entry returns null instead of a dead-plant sprite.
        var plant = medicines.cures[(int) basePlant.type].medicines[basePlant.id] as BasePlantInfo;
        if (plant == null) return null;
        return plant.GetDeadSpriteForPlant();
    }

    public MedicineDatabaseEntry GetMedicineInfos(MedicineRef cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id];
    }
    
    public MedicineDatabaseEntry GetMedicineInfos(MedicineBadgeHintInfo cure)
    {
        return medicines.cures[(int) cure.type].medicines[cure.id];
    }

    /// <summary>
    /// Unlocked entries of one group, in database order.
    /// </summary>
    public List<MedicineDatabaseEntry> GetMedicinesOfType(MedicineType type)
    {
        return medicines.cures[(int) type].medicines
            .Where(x => {return x.minimumLevel <= GameState.Get().actualLevel && x.minimumLevel != -2; }).ToList();
    }

    /// <summary>
    /// Reads the level once, then returns the locked entry with the lowest minimumLevel, or null if
    /// there is none. At level 5, entries at levels 3, 8 and 6 give the level 6 entry. OrderBy is
    /// stable, so ties keep database order.
    /// </summary>
    public MedicineDatabaseEntry GetFirstLockedMedicine(MedicineType type)
    {
        int actLvl = GameState.Get().actualLevel;

        return medicines.cures[(int) type].medicines
            .Where(x => {return x.minimumLevel > actLvl && x.minimumLevel != -2; }).OrderBy(x => { return x.minimumLevel; })
            .FirstOrDefault();
    }

    /// <summary>
    /// Every entry except -2, sorted ascending by minimumLevel, with ties kept in database order.
    /// </summary>
    public List<MedicineDatabaseEntry> GetAllMedicinesOfType(MedicineType type)
    {
        return medicines.cures[(int) type].medicines
            .Where(x => { return x.minimumLevel != -2; }).OrderBy(x => { return x.minimumLevel; }).ToList();
    }

    /// <summary>
    /// Reads the group at index 18, keeps unlocked entries and converts each with GetMedicineRef.
    /// </summary>
    public List<MedicineRef> GetEnhancedItemsOnCurrentLevel()
    {
        var medicines = this.medicines.cures[18].medicines.Where(x =>
        {
            return x.minimumLevel <= GameState.Get().actualLevel && x.minimumLevel != -2;
        }).ToList();
        
        List<MedicineRef> medicineRefs = new List<MedicineRef>();
        
        foreach (var medicine in medicines)
        {
            medicineRefs.Add(medicine.GetMedicineRef());
        }
        return medicineRefs;
    }
    
    /// <summary>
    /// No level filter. The explicit cast throws InvalidCastException if any kept entry in group 18
    /// is not an EnhancedResourceInfo.
    /// </summary>
    public List<EnhancedResourceInfo> GetEnhancedResourceInfoItems()
    {
        var medicines = this.medicines.cures[18].medicines.Where(x =>
        {
            return x.minimumLevel != -2;
        }).ToList();

        List<EnhancedResourceInfo> enhancedResourceInfos = new List<EnhancedResourceInfo>();

        for (int i = 0; i < medicines.Count; i++)
        {
            enhancedResourceInfos.Add((EnhancedResourceInfo)medicines[i]);
        }
        
        return enhancedResourceInfos;
    }
    
    /// <summary>
    /// Same conversion as GetEnhancedResourceInfoItems, limited to entries unlocked at the player's
    /// level.
    /// </summary>
    public List<EnhancedResourceInfo> GetEnhancedResourceInfoItemsOnCurrentLevel()
    {
        var medicines = this.medicines.cures[18].medicines.Where(x =>
        {
            return x.minimumLevel <= GameState.Get().actualLevel && x.minimumLevel != -2;
        }).ToList();

        List<EnhancedResourceInfo> enhancedResourceInfos = new List<EnhancedResourceInfo>();

        for (int i = 0; i < medicines.Count; i++)
        {
            enhancedResourceInfos.Add((EnhancedResourceInfo)medicines[i]);
        }
        
        return enhancedResourceInfos;
    }

    /// <summary>
    /// The is check runs before the cast, so entries that are not EnhancedResourceInfo are skipped
    /// instead of throwing. Only those whose tier equals the argument are kept.
    /// </summary>
    public List<MedicineRef> GetEnhancedItemsByTierOnCurrentLevel(int tier)
    {
        var medicines = this.medicines.cures[18].medicines.Where(x =>
        {
            return x.minimumLevel <= GameState.Get().actualLevel && x.minimumLevel != -2 && x is EnhancedResourceInfo && ((EnhancedResourceInfo)x).tier == tier;
        }).ToList();
        
        List<MedicineRef> medicineRefs = new List<MedicineRef>();
        
        foreach (var medicine in medicines)
        {
            medicineRefs.Add(medicine.GetMedicineRef());
        }
        return medicineRefs;
    }

    /// <summary>
    /// Excludes only the Fake and Special groups, so Enhanced entries are included here.
    /// </summary>
    public List<MedicineDatabaseEntry> GetAllMedicinesForLevelLessThanSelected(int lvl)
    {
        IEnumerable<MedicineDatabaseEntry> enumerable = medicines.cures.Where(x => x.type != MedicineType.Fake && x.type != MedicineType.Special).SelectMany(x =>
        {
            // Compares against the lvl argument rather than the player's current level, and drops
            // entries with minimumLevel -2 like the other level filters.
            return x.medicines.Where(y => { return y.minimumLevel <= lvl && y.minimumLevel != -2; });
        });
        return enumerable is not null ? enumerable.ToList() : null;
    }

    /// <summary>
    /// Machines whose unlock level equals the given level exactly, leaving out those marked
    /// isForIAP.
    /// </summary>
    public List<Rotations> GetMachinesForLevel(int level)
    {
        return HospitalAreasMapController.Map.rotationsIDs
            .Where(p => {return p.infos.unlockLVL == level && !p.infos.isForIAP;})
            .ToList();
    }

    /// <summary>
    /// Machines whose allowed count grows from level-1 to level. A machine allowed 2 at level 4 and
    /// 3 at level 5 is listed for level 5.
    /// </summary>
    public List<Rotations> GetAdditionalMachines(int level)
    {
        return HospitalAreasMapController.Map.rotationsIDs
            .Where(p => {return p.infos.GetMaxAmountOnLvl(level)>p.infos.GetMaxAmountOnLvl(level-1);})
            .ToList();
    }

    /// <summary>
    /// Every machine unlocked at or below the player's level, including isForIAP ones, unlike
    /// GetMachinesForLevel.
    /// </summary>
    public List<Rotations> GetUnlockedMachines()
    {
        return HospitalAreasMapController.Map.rotationsIDs
            .Where(p => {return p.infos.unlockLVL <= GameState.Get().actualLevel;})
            .ToList();
    }

    public ShopRoomInfo GetMachineForMedicine(MedicineRef medRef)
    {
        return null;
    }

    /// <summary>
    /// Overwrites every slot with a new instance created at the prefab's own position and rotation,
    /// reparents it under poolParent and deactivates it.
    /// </summary>
    private void fillPool(GameObject[] pool, GameObject prefab, Transform poolParent)
    {
        for (int i = 0; i < pool.Length; i++)
        {
            pool[i] = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
            pool[i].transform.SetParent(poolParent);
            pool[i].SetActive(false);
        }
    }

    /// <summary>
    /// Listed in the component's inspector context menu in the editor, so the gift log can be
    /// printed without code calling it.
    /// </summary>
    [ContextMenu("LogLevelUpGifts")]
    private void DebugLogLevelUpGifts()
    {
        levelUpGifts.LogGiftsToString();
    }

    /// <summary>
    /// plants gives the plantation background, work gives the treatment background and other gives
    /// the epidemy background; any other value returns null.
    /// </summary>
    public Sprite GetHelpBadgeSprite(HelpBadgeType badgeType)
    {
        switch (badgeType)
        {
            case HelpBadgeType.plants:
                return plantationBadgeBackground;
            case HelpBadgeType.work:
                return treatmentBadgeBackground;
            case HelpBadgeType.other:
                return epidemyBadgeBackground;
        }

        return null;
    }

    /// <summary>
    /// Returns the sprite of the first entry whose giftImage matches, or null. Unlike the
    /// first-purchase lookup, this does not guard against a null list.
    /// </summary>
    public Sprite GetCalendarDayImage(CalendarConfig.GiftImage giftImage)
    {
        foreach (var data in calendarDayData)
        {
            if (data.giftImage == giftImage)
            {
                return data.img;
            }
        }

        return null;
    }

    public Sprite GetFirstPurchaseLabelSprite(IAPShopFirstPurchaseLabelColor tag)
    {
        if (firstPurchaseLabels == null) return null;
        foreach (var data in firstPurchaseLabels)
        {
            if (data.tag == tag)
            {
                return data.label;
            }
        }

        return null;
    }
}
