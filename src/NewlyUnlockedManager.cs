/*
 * Builds and caches a short list of shop items that the player has unlocked but not yet built up
 * to their limit. GetNewlyUnlockedData rebuilds the list only when the cache is null, and
 * level-ups plus building, decoration and dummy-removal notifications null it, so the next call
 * regenerates it. Generation filters the drawer items, sorts them into buckets by controller type,
 * then takes the top item of each bucket in turn, capped at MAX_ITEMS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using UnityEngine;

public class NewlyUnlockedManager : MonoBehaviour {
    [SerializeField]
    private int MAX_ITEMS;

    private List<MostPopularData> unlockedBuildings;

    /// <summary>
    /// Keys are matched against the exact runtime type of an item's room controller. The lists are
    /// reused and cleared at the start of each rebuild, and the enumeration order of this
    /// dictionary sets the order of the output.
    /// </summary>
    private Dictionary<Type, List<MostPopularData>> buildingTypeOrder = new Dictionary<Type, List<MostPopularData>> {
        { typeof(DiagnosticRoom), new List<MostPopularData>() },
        { typeof(MedicineProductionMachine), new List<MostPopularData>() },
        { typeof(HospitalRoom), new List<MostPopularData>() },
        { typeof(ResourceSpawnerDecoration), new List<MostPopularData>() },
        { typeof(ProbeTable), new List<MostPopularData>() },
        { typeof(FloraProductionMachine), new List<MostPopularData>() },
        { typeof(Decoration), new List<MostPopularData>() },
    };

    public List<MostPopularData> GetNewlyUnlockedData() {
        if (unlockedBuildings == null) {
            generateNewlyUnlocked();
        }

        return unlockedBuildings;
    }

    /// <summary>
    /// Keeps the Amount of the last entry whose Level is at or below the current level and stops at
    /// the first higher one, so it assumes entries sorted by ascending level. For entries (1,1),
    /// (10,2), (20,3) at level 12 the result is 2; an empty array, or a first entry above the
    /// level, gives 0.
    /// </summary>
    private int GetMaxAmount(ShopRoomInfo info) {
        int amount = 0;
        if (info.MaxAmountOnLVL.Length > 0) {
            foreach (var a in info.MaxAmountOnLVL) {
                if (a.Level <= GameState.Get().actualLevel) {
                    amount = a.Amount;
                } else {
                    break;
                }
            }
        }
        return amount;
    }

    private void generateNewlyUnlocked() {
        foreach (KeyValuePair<Type, List<MostPopularData>> keyValue in buildingTypeOrder) {
            buildingTypeOrder[keyValue.Key].Clear();
        }

        var items = HospitalAreasMapController.Map.drawerDatabase.DrawerItems;

        if (items == null) {
            unlockedBuildings = new List<MostPopularData>();
            return;
        }

        foreach (ShopRoomInfo p in items) {
            if (p == null) {
                continue;
            }

            if (p.unlockLVL > GameState.Get().actualLevel) {
                continue;
            }

            if (p.isForIAP) {
                continue;
            }

            // These item kinds never reach a bucket, so their buckets stay empty.
            if (p is FloraProductionMachineInfo || p is HospitalRoomInfo || p is ResourceSpawnerDecorationInfo) {
                continue;
            }

            //exclude already built machines
            var b = HospitalAreasMapController.Map.FindRotatableObject(p.Tag);
            // An item already on the map is dropped, unless it is a ProbeTable, or an OilPress
            // from level 12 on, which stays listed while its built count is below the cap for the
            // current level.
            if (b != null) {
                if (b is ProbeTable || (b.Tag == "OilPress" && GameState.Get().actualLevel >= 12)) {
                    int currentBuildedAmount = 0;
                    if (GameState.BuildedObjects.ContainsKey(p.Tag)) {
                        currentBuildedAmount = GameState.BuildedObjects[p.Tag];
                    }

                    int maxAmount = GetMaxAmount(p);

                    if (currentBuildedAmount >= maxAmount) {
                        continue;
                    }
                } else {
                    continue;
                }
            }

            var roomType = p.roomController.GetType();
            // Items whose controller type is not a key are silently left out.
            if (buildingTypeOrder.ContainsKey(roomType)) {
                buildingTypeOrder[roomType].Add(new MostPopularData(p.Tag, p.unlockLVL));
            }
        }

        if (unlockedBuildings == null) {
            unlockedBuildings = new List<MostPopularData>();
        }

        unlockedBuildings.Clear();

        int date = 0;

        var afterSort = new List<MostPopularData>();

        foreach (KeyValuePair<Type, List<MostPopularData>> keyValue in buildingTypeOrder) {

            // After this loop, afterSort still holds the sorted bucket where the loop stopped,
            // which the second pass below reads.
            afterSort = keyValue.Value.OrderByDescending(x => x.UnlockLevel).ToList();

            if (afterSort.Count > 0) {
                unlockedBuildings.Add(afterSort[0]);
                date++;
            }

            // The limit is checked only after a bucket has added its item.
            if (date >= MAX_ITEMS) {
                break;
            }
        }

        // Fills the remaining slots with the other items of that last bucket, skipping its first
        // item because it was already added.
        bool first = true;
        foreach (var a in afterSort) {
            if (first) {
                first = false;
                continue;
            }

            if (date >= MAX_ITEMS) {
                break;
            }

            unlockedBuildings.Add(a);
            date++;
        }
    }

    void Start() {
        // Each subscription here has a matching removal in OnDestroy.
        GameState.OnLevelUp += GameState_OnLevelUp;

        NotificationCenter.Instance.DummyRemoved.Notification += DummyRemoved_Notification;
        NotificationCenter.Instance.DecoBuilded.Notification += DecoBuilded_Notification;
        NotificationCenter.Instance.BuildingToMapAdded.Notification += BuildingToMapAdded_Notification;
    }

    void BuildingToMapAdded_Notification(RotationNotificationEventArgs eventArgs) {
        unlockedBuildings = null;
    }

    void DecoBuilded_Notification(DummyRemovedEventArgs eventArgs) {
        unlockedBuildings = null;
    }

    void DummyRemoved_Notification(DummyRemovedEventArgs eventArgs) {
         unlockedBuildings = null;
    }

    void GameState_OnLevelUp() {
        unlockedBuildings = null;
    }

    void OnDestroy() {
        GameState.OnLevelUp -= GameState_OnLevelUp;

        NotificationCenter.Instance.DummyRemoved.Notification -= DummyRemoved_Notification;
        NotificationCenter.Instance.DecoBuilded.Notification -= DecoBuilded_Notification;
        NotificationCenter.Instance.BuildingToMapAdded.Notification -= BuildingToMapAdded_Notification;
    }
}
