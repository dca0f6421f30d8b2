using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The market's offers and their tables. The player's own offers are rows of
    /// PharmacyOrdersStandard (or of PharmacyOrdersAdvertised while advertised) under the player's
    /// save id; they are read again every userOffersRefreshSeconds while the home spa is shown, so
    /// a sale made by another player shows up. A standard offer nobody bought by its expiration (or
    /// an advertised one wiseBuysAfterSeconds after its advert ended) is bought by Dr Wise. The
    /// global market holds the unexpired advertised offers of other players for items the player
    /// has unlocked, read through the table's requiredLevel index and kept until the next refresh.
    /// Dr Wise's own stall is made on this device and kept in the player's prefs, as are the
    /// stall's slots.
    /// </summary>
    public class PharmacyManager : AWSConnector
    {
        private const string SLOTS_KEY = "Pharmacy.Slots.";
        private const string WISE_ORDERS_KEY = "Pharmacy.WiseOrders.";
        private const string LEVEL_INDEX = "requiredLevel-expirationDate-index";
        private const char WISE_ORDERS_SEPARATOR = ';';

        /// <summary>
        /// Offer slots every stall starts with, the most it can have, and the diamonds one more
        /// slot costs (set in the scene).
        /// </summary>
        [SerializeField]
        private int baseSlots = 4;

        [SerializeField]
        private int maxSlots = 8;

        [SerializeField]
        private int extraSlotCost = 10;

        /// <summary>
        /// Seconds an advert keeps an offer on the global market.
        /// </summary>
        [SerializeField]
        private int advertSeconds = 86400;

        /// <summary>
        /// Seconds an offer without a buyer stands before Dr Wise buys it.
        /// </summary>
        [SerializeField]
        private int wiseBuysAfterSeconds = 7200;

        [SerializeField]
        private int userOffersRefreshSeconds = 60;

        /// <summary>
        /// Offers shown on the global market, and seconds until it brings new ones by itself.
        /// </summary>
        [SerializeField]
        private int globalOffersCount = 9;

        [SerializeField]
        private int globalRefreshSeconds = 600;

        /// <summary>
        /// Offers on Dr Wise's stall, and the most items one of them holds.
        /// </summary>
        [SerializeField]
        private int wiseOffersCount = 6;

        [SerializeField]
        private int wiseOfferMaxAmount = 3;

        private static PharmacyManager instance;

        private readonly List<PharmacyOrder> userOrders = new List<PharmacyOrder>();
        private readonly List<PharmacyOrder> globalOrders = new List<PharmacyOrder>();
        private bool globalLoaded;
        private long nextGlobalRefresh;
        private bool userRefreshPaused;
        private float nextUserRefreshTime;

        /// <summary>
        /// Raised whenever the list of the player's own offers changed.
        /// </summary>
        public event Action UserOrdersChanged;

        /// <summary>
        /// The scene's manager; one is made on first use when the scene has none.
        /// </summary>
        public static PharmacyManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject holder = new GameObject("PharmacyManager");
                    instance = holder.AddComponent<PharmacyManager>();
                    instance.IsOnMainScene = true;
                }
                return instance;
            }
        }

        /// <summary>
        /// The player's own offers, in stall order.
        /// </summary>
        public List<PharmacyOrder> UserOrders
        {
            get { return userOrders; }
        }

        public int SlotsCount
        {
            get { return PlayerPrefs.GetInt(SLOTS_KEY + CognitoEntry.saveID, baseSlots); }
        }

        public bool HasFreeSlot
        {
            get { return userOrders.Count < SlotsCount; }
        }

        public bool CanExtendSlots
        {
            get { return SlotsCount < maxSlots; }
        }

        public int ExtraSlotCost
        {
            get { return extraSlotCost; }
        }

        /// <summary>
        /// Seconds until the global market brings new offers by itself.
        /// </summary>
        public float TimeTillGlobalRefresh
        {
            get { return globalLoaded ? Mathf.Max(0, nextGlobalRefresh - ServerTime.getTime()) : 0; }
        }

        /// <summary>
        /// Diamonds it costs to bring new global offers before the timer is over.
        /// </summary>
        public int GlobalRefreshCost
        {
            get { return DiamondCostCalculator.GetCostForAction(TimeTillGlobalRefresh, globalRefreshSeconds, string.Empty); }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("Multiple instances of PharmacyManager were found!");
            }
            instance = this;
            UIComponent.OnClose += UIComponent_OnClose;
        }

        private void OnDestroy()
        {
            UIComponent.OnClose -= UIComponent_OnClose;
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Reads the player's offers again every userOffersRefreshSeconds while the home spa is
        /// shown and no offer is being edited.
        /// </summary>
        private void Update()
        {
            if (userRefreshPaused || Time.time < nextUserRefreshTime)
            {
                return;
            }
            nextUserRefreshTime = Time.time + userOffersRefreshSeconds;
            if (!HospitalAreasMapController.HomeMapLoaded || string.IsNullOrEmpty(CognitoEntry.saveID))
            {
                return;
            }
            RefreshUserOrders(null);
        }

        private void UIComponent_OnClose(UiPanel panel)
        {
            if (panel == UiPanel.EditOfferPopup)
            {
                userRefreshPaused = false;
            }
        }

        /// <summary>
        /// Holds the periodic reading of the player's offers (while one of them is edited) until
        /// the edit popup closes or the offers are read on request.
        /// </summary>
        public void pauseUserOffersRefresh()
        {
            userRefreshPaused = true;
        }

        #region player's offers

        /// <summary>
        /// Reads the player's offers from both tables, lets Dr Wise buy those whose time is over,
        /// and reads the buyers' names.
        /// </summary>
        public void RefreshUserOrders(Action onDone)
        {
            userRefreshPaused = false;
            nextUserRefreshTime = Time.time + userOffersRefreshSeconds;
            string saveID = CognitoEntry.saveID;
            if (string.IsNullOrEmpty(saveID))
            {
                if (onDone != null)
                {
                    onDone();
                }
                return;
            }
            LoadOrdersOf(saveID, orders =>
            {
                userOrders.Clear();
                userOrders.AddRange(orders);
                LetWiseBuy();
                AttachUsers(userOrders, () =>
                {
                    RaiseUserOrdersChanged();
                    if (onDone != null)
                    {
                        onDone();
                    }
                });
            }, ex =>
            {
                Debug.LogWarning("Market offers not read: " + (ex != null ? ex.Message : "no answer"));
                if (onDone != null)
                {
                    onDone();
                }
            });
        }

        /// <summary>
        /// Puts a new offer on the player's stall: into the standard table, or into the advertised
        /// one with an advert running from now. The caller has taken the items already.
        /// </summary>
        public void CreateOrder(MedicineRef medicine, int amount, int price, bool advertise, Action<PharmacyOrder> onDone, OnFailure onFailure)
        {
            string saveID = CognitoEntry.saveID;
            if (string.IsNullOrEmpty(saveID))
            {
                Fail(onFailure, "No save to sell from");
                return;
            }
            if (!HasFreeSlot)
            {
                Fail(onFailure, "No free slot on the stall");
                return;
            }
            long now = ServerTime.getTime();
            PharmacyOrderStandard standard = new PharmacyOrderStandard(now + wiseBuysAfterSeconds)
            {
                UserID = saveID,
                ID = Guid.NewGuid().ToString("N"),
                requiredLevel = Mathf.Max(0, ResourcesHolder.Get().GetLvlForCure(medicine)),
                medicine = medicine,
                amount = amount,
                pricePerUnit = price,
                sortOrder = userOrders.Count == 0 ? 0 : userOrders.Max(o => o.sortOrder) + 1,
                runSpawnAnim = true
            };
            PharmacyOrder order = standard;
            if (advertise)
            {
                PharmacyOrderAdvertised advertised = standard.ToAdvertised();
                advertised.expirationDate = now + advertSeconds;
                order = advertised;
            }
            Context.SaveAsync(order, result =>
            {
                if (result.Exception != null)
                {
                    Fail(onFailure, result.Exception);
                    return;
                }
                userOrders.Add(order);
                RaiseUserOrdersChanged();
                if (onDone != null)
                {
                    onDone(order);
                }
            });
        }

        /// <summary>
        /// Advertises one of the player's offers from now on: a standard offer moves to the
        /// advertised table, an advertised one whose advert is over gets a new one. Fails when the
        /// offer was sold or removed meanwhile. The caller has paid for the advert.
        /// </summary>
        public void AdvertiseOrder(PharmacyOrder order, Action<PharmacyOrder> onDone, OnFailure onFailure)
        {
            long end = ServerTime.getTime() + advertSeconds;
            LoadRow(order, row =>
            {
                if (row == null || row.bought)
                {
                    Fail(onFailure, "The offer is no longer on sale");
                    RefreshUserOrders(null);
                    return;
                }
                PharmacyOrderStandard standard = row as PharmacyOrderStandard;
                PharmacyOrderAdvertised advertised = standard != null ? standard.ToAdvertised() : (PharmacyOrderAdvertised)row;
                advertised.expirationDate = end;
                Context.SaveAsync(advertised, saved =>
                {
                    if (saved.Exception != null)
                    {
                        Fail(onFailure, saved.Exception);
                        return;
                    }
                    if (standard == null)
                    {
                        ReplaceUserOrder(order, advertised, onDone);
                        return;
                    }
                    Context.DeleteAsync(standard, deleted =>
                    {
                        if (deleted.Exception != null)
                        {
                            Debug.LogWarning("Standard copy of an advertised offer not removed: " + deleted.Exception.Message);
                        }
                        ReplaceUserOrder(order, advertised, onDone);
                    });
                });
            }, onFailure);
        }

        /// <summary>
        /// Takes one of the player's offers off the stall. Fails when it was sold (it is then
        /// there to collect) or is gone.
        /// </summary>
        public void RemoveOrder(PharmacyOrder order, OnSuccess onSuccess, OnFailure onFailure)
        {
            LoadRow(order, row =>
            {
                if (row == null || row.bought)
                {
                    Fail(onFailure, "The offer is no longer on sale");
                    RefreshUserOrders(null);
                    return;
                }
                DeleteRow(order, row, onSuccess, onFailure);
            }, onFailure);
        }

        /// <summary>
        /// Clears a sold offer from the stall once its coins were taken. Fails when the offer is
        /// not sold or is gone.
        /// </summary>
        public void CollectOrder(PharmacyOrder order, OnSuccess onSuccess, OnFailure onFailure)
        {
            LoadRow(order, row =>
            {
                if (row == null || !row.bought)
                {
                    Fail(onFailure, "The offer has nothing to collect");
                    RefreshUserOrders(null);
                    return;
                }
                DeleteRow(order, row, onSuccess, onFailure);
            }, onFailure);
        }

        public void AddSlot()
        {
            PlayerPrefs.SetInt(SLOTS_KEY + CognitoEntry.saveID, Mathf.Min(maxSlots, SlotsCount + 1));
            PlayerPrefs.Save();
            RaiseUserOrdersChanged();
        }

        #endregion

        #region other players' offers

        /// <summary>
        /// The offers on the global market; new ones are read when the refresh time is over or
        /// when forced (a paid refresh).
        /// </summary>
        public void GetGlobalOrders(bool forceRefresh, Action<List<PharmacyOrder>> onDone, OnFailure onFailure)
        {
            if (!forceRefresh && globalLoaded && ServerTime.getTime() < nextGlobalRefresh)
            {
                onDone(globalOrders);
                return;
            }
            string saveID = CognitoEntry.saveID;
            int level = GameState.Get().actualLevel;
            List<PharmacyOrder> found = new List<PharmacyOrder>();
            int pending = level + 1;
            bool failed = false;
            for (int requiredLevel = 0; requiredLevel <= level; requiredLevel++)
            {
                QueryOperationConfig config = new QueryOperationConfig
                {
                    IndexName = LEVEL_INDEX,
                    KeyExpression = new Expression
                    {
                        ExpressionStatement = "requiredLevel = :level",
                        ExpressionAttributeValues = { { ":level", requiredLevel.ToString() } }
                    }
                };
                Context.FromQueryAsync<PharmacyOrderAdvertised>(config, search =>
                {
                    if (search.Exception != null)
                    {
                        if (!failed)
                        {
                            failed = true;
                            Fail(onFailure, search.Exception);
                        }
                        return;
                    }
                    search.Result.GetRemainingAsync(rows =>
                    {
                        if (failed)
                        {
                            return;
                        }
                        if (rows.Exception != null)
                        {
                            failed = true;
                            Fail(onFailure, rows.Exception);
                            return;
                        }
                        found.AddRange(rows.Result.Where(o => o.UserID != saveID && !o.bought && !o.IsExpired()).Cast<PharmacyOrder>());
                        pending--;
                        if (pending == 0)
                        {
                            PickGlobalOrders(found, onDone);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// The offers on the stall of another player.
        /// </summary>
        public void GetVisitedOrders(string saveID, Action<List<PharmacyOrder>> onDone, OnFailure onFailure)
        {
            LoadOrdersOf(saveID, orders =>
            {
                foreach (PharmacyOrder order in orders)
                {
                    order.isVisited = true;
                    order.isFriendOffer = IsFriend(order.UserID);
                }
                AttachUsers(orders, () => onDone(orders));
            }, onFailure);
        }

        /// <summary>
        /// Takes another player's offer for this player: the row is marked bought with this
        /// player's save id and a purchase token, and read back to check the token is still there.
        /// Fails when someone else was first or the offer is gone. The caller moves coins and
        /// items.
        /// </summary>
        public void BuyOrder(PharmacyOrder order, OnSuccess onSuccess, OnFailure onFailure)
        {
            string buyer = CognitoEntry.saveID;
            if (order.UserID == buyer)
            {
                Fail(onFailure, "An own offer cannot be bought");
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            LoadRow(order, row =>
            {
                if (row == null || row.bought)
                {
                    order.bought = true;
                    Fail(onFailure, "The offer was sold already");
                    return;
                }
                row.bought = true;
                row.buyerSaveID = buyer;
                row.UUID = token;
                Context.SaveAsync(row, saved =>
                {
                    if (saved.Exception != null)
                    {
                        Fail(onFailure, saved.Exception);
                        return;
                    }
                    LoadRow(order, check =>
                    {
                        if (check == null || check.UUID != token)
                        {
                            order.bought = true;
                            Fail(onFailure, "The offer was sold already");
                            return;
                        }
                        order.bought = true;
                        order.buyerSaveID = buyer;
                        order.UUID = token;
                        order.runDescentAnim = true;
                        if (onSuccess != null)
                        {
                            onSuccess();
                        }
                    }, onFailure);
                });
            }, onFailure);
        }

        #endregion

        #region Dr Wise's stall

        /// <summary>
        /// The offers on Dr Wise's stall; a new set is laid out once all were bought.
        /// </summary>
        public List<PharmacyOrder> GetWiseOrders()
        {
            List<WiseOrder> orders = ReadWiseOrders();
            if (orders.Count == 0 || orders.All(o => o.bought))
            {
                orders = MakeWiseOrders();
                StoreWiseOrders(orders);
            }
            List<PharmacyOrder> shown = new List<PharmacyOrder>();
            foreach (WiseOrder order in orders)
            {
                order.UserID = CognitoEntry.wiseID;
                order.ID = CognitoEntry.wiseID + order.sortOrder;
                order.isLocalOffer = true;
                order.isVisited = true;
                shown.Add(order);
            }
            return shown;
        }

        /// <summary>
        /// Marks an offer of Dr Wise's stall bought; false when it was bought already.
        /// </summary>
        public bool BuyWiseOrder(PharmacyOrder order)
        {
            List<WiseOrder> orders = ReadWiseOrders();
            WiseOrder stored = orders.FirstOrDefault(o => o.sortOrder == order.sortOrder && !o.bought);
            if (stored == null)
            {
                return false;
            }
            stored.bought = true;
            order.bought = true;
            StoreWiseOrders(orders);
            return true;
        }

        private List<WiseOrder> ReadWiseOrders()
        {
            List<WiseOrder> orders = new List<WiseOrder>();
            string stored = PlayerPrefs.GetString(WISE_ORDERS_KEY + CognitoEntry.saveID, string.Empty);
            foreach (string entry in stored.Split(new[] { WISE_ORDERS_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries))
            {
                try
                {
                    WiseOrder order = WiseOrder.Parse(entry);
                    if ((object)order.medicine != null)
                    {
                        orders.Add(order);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("Dr Wise's offer not read: " + entry + " " + ex.Message);
                }
            }
            return orders;
        }

        private void StoreWiseOrders(List<WiseOrder> orders)
        {
            PlayerPrefs.SetString(WISE_ORDERS_KEY + CognitoEntry.saveID, string.Join(WISE_ORDERS_SEPARATOR.ToString(), orders.Select(o => o.ToString())));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Items the player has unlocked and the market trades, each at its default price.
        /// </summary>
        private List<WiseOrder> MakeWiseOrders()
        {
            List<MedicineDatabaseEntry> candidates = ResourcesHolder.Get().GetAllMedicinesForLevelLessThanSelected(GameState.Get().actualLevel)
                .Where(m => m.maxPrice > 0 && m.minimumLevel != -2 && m.GetMedicineRef().type != MedicineType.Enhanced)
                .ToList();
            List<WiseOrder> orders = new List<WiseOrder>();
            while (orders.Count < wiseOffersCount && candidates.Count > 0)
            {
                MedicineDatabaseEntry entry = candidates[GameState.RandomNumber(0, candidates.Count)];
                candidates.Remove(entry);
                int amount = GameState.RandomNumber(1, wiseOfferMaxAmount + 1);
                orders.Add(new WiseOrder()
                {
                    medicine = entry.GetMedicineRef(),
                    amount = amount,
                    pricePerUnit = Mathf.Max(1, entry.defaultPrice) * amount,
                    sortOrder = orders.Count
                });
            }
            return orders;
        }

        #endregion

        #region tables

        private void LoadOrdersOf(string saveID, Action<List<PharmacyOrder>> onDone, OnFailure onFailure)
        {
            Query<PharmacyOrderStandard>(saveID, standard =>
            {
                Query<PharmacyOrderAdvertised>(saveID, advertised =>
                {
                    List<PharmacyOrder> orders = new List<PharmacyOrder>();
                    orders.AddRange(standard.Cast<PharmacyOrder>());
                    orders.AddRange(advertised.Cast<PharmacyOrder>());
                    onDone(orders.OrderBy(o => o.sortOrder).ToList());
                }, onFailure);
            }, onFailure);
        }

        private void Query<T>(string saveID, Action<List<T>> onDone, OnFailure onFailure) where T : PharmacyOrder
        {
            Context.QueryAsync<T>(saveID, search =>
            {
                if (search.Exception != null)
                {
                    Fail(onFailure, search.Exception);
                    return;
                }
                search.Result.GetRemainingAsync(rows =>
                {
                    if (rows.Exception != null)
                    {
                        Fail(onFailure, rows.Exception);
                        return;
                    }
                    onDone(rows.Result);
                });
            });
        }

        /// <summary>
        /// The stored row of an offer, from the table of its kind; null when there is none.
        /// </summary>
        private void LoadRow(PharmacyOrder order, Action<PharmacyOrder> onLoaded, OnFailure onFailure)
        {
            if (order is PharmacyOrderStandard)
            {
                Context.LoadAsync<PharmacyOrderStandard>(order.UserID, order.ID, result => Loaded(result.Result, result.Exception, onLoaded, onFailure));
            }
            else
            {
                Context.LoadAsync<PharmacyOrderAdvertised>(order.UserID, order.ID, result => Loaded(result.Result, result.Exception, onLoaded, onFailure));
            }
        }

        private void Loaded(PharmacyOrder row, Exception exception, Action<PharmacyOrder> onLoaded, OnFailure onFailure)
        {
            if (exception != null)
            {
                Fail(onFailure, exception);
                return;
            }
            onLoaded(row);
        }

        private void DeleteRow(PharmacyOrder order, PharmacyOrder row, OnSuccess onSuccess, OnFailure onFailure)
        {
            Context.DeleteAsync(row, deleted =>
            {
                if (deleted.Exception != null)
                {
                    Fail(onFailure, deleted.Exception);
                    return;
                }
                userOrders.RemoveAll(o => o.ID == order.ID);
                RaiseUserOrdersChanged();
                if (onSuccess != null)
                {
                    onSuccess();
                }
            });
        }

        #endregion

        #region helpers

        /// <summary>
        /// Dr Wise buys the player's offers nobody bought in time.
        /// </summary>
        private void LetWiseBuy()
        {
            long now = ServerTime.getTime();
            foreach (PharmacyOrder order in userOrders)
            {
                if (order.bought)
                {
                    continue;
                }
                long wiseBuysAt = order is PharmacyOrderStandard ? order.expirationDate : order.expirationDate + wiseBuysAfterSeconds;
                if (now < wiseBuysAt)
                {
                    continue;
                }
                order.bought = true;
                order.bougthBuyWise = true;
                order.buyerSaveID = CognitoEntry.wiseID;
                order.runDescentAnim = true;
                Context.SaveAsync(order, result =>
                {
                    if (result.Exception != null)
                    {
                        Debug.LogWarning("Dr Wise's purchase not stored: " + result.Exception.Message);
                    }
                });
            }
        }

        private void ReplaceUserOrder(PharmacyOrder old, PharmacyOrder updated, Action<PharmacyOrder> onDone)
        {
            int index = userOrders.FindIndex(o => o.ID == old.ID);
            if (index >= 0)
            {
                userOrders[index] = updated;
            }
            else
            {
                userOrders.Add(updated);
            }
            RaiseUserOrdersChanged();
            if (onDone != null)
            {
                onDone(updated);
            }
        }

        /// <summary>
        /// Keeps up to globalOffersCount offers in random order and starts the refresh time.
        /// </summary>
        private void PickGlobalOrders(List<PharmacyOrder> found, Action<List<PharmacyOrder>> onDone)
        {
            List<PharmacyOrder> picked = new List<PharmacyOrder>();
            while (picked.Count < globalOffersCount && found.Count > 0)
            {
                PharmacyOrder order = found[GameState.RandomNumber(0, found.Count)];
                found.Remove(order);
                order.isFriendOffer = IsFriend(order.UserID);
                order.runSpawnAnim = true;
                picked.Add(order);
            }
            globalOrders.Clear();
            globalOrders.AddRange(picked);
            globalLoaded = true;
            nextGlobalRefresh = ServerTime.getTime() + globalRefreshSeconds;
            AttachUsers(globalOrders, () => onDone(globalOrders));
        }

        private static bool IsFriend(string saveID)
        {
            AccountManager account = AccountManager.Instance;
            if (account == null || string.IsNullOrEmpty(saveID))
            {
                return false;
            }
            foreach (IFollower friend in account.FbFriends)
            {
                if (friend != null && friend.GetSaveID() == saveID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the public saves of the sellers and buyers of the offers (names and levels), then
        /// calls done; a player without one keeps none.
        /// </summary>
        private void AttachUsers(List<PharmacyOrder> orders, Action done)
        {
            HashSet<string> ids = new HashSet<string>();
            foreach (PharmacyOrder order in orders)
            {
                if (!string.IsNullOrEmpty(order.UserID) && order.UserID != CognitoEntry.wiseID)
                {
                    ids.Add(order.UserID);
                }
                if (order.bought && !order.bougthBuyWise && !string.IsNullOrEmpty(order.buyerSaveID))
                {
                    ids.Add(order.buyerSaveID);
                }
            }
            if (ids.Count == 0)
            {
                done();
                return;
            }
            int pending = ids.Count;
            foreach (string id in ids)
            {
                string saveID = id;
                CacheManager.GetPublicSaveById(saveID, publicSave =>
                {
                    foreach (PharmacyOrder order in orders)
                    {
                        if (order.UserID == saveID)
                        {
                            order.ownerUser = publicSave;
                        }
                        if (order.buyerSaveID == saveID)
                        {
                            order.buyerUser = publicSave;
                        }
                    }
                    pending--;
                    if (pending == 0)
                    {
                        done();
                    }
                }, ex =>
                {
                    pending--;
                    if (pending == 0)
                    {
                        done();
                    }
                });
            }
        }

        private void RaiseUserOrdersChanged()
        {
            if (UserOrdersChanged != null)
            {
                UserOrdersChanged();
            }
        }

        private static void Fail(OnFailure onFailure, string message)
        {
            Fail(onFailure, new Exception(message));
        }

        private static void Fail(OnFailure onFailure, Exception exception)
        {
            if (onFailure != null)
            {
                onFailure(exception);
            }
            else
            {
                Debug.LogWarning("Market: " + exception.Message);
            }
        }

        #endregion
    }
}
