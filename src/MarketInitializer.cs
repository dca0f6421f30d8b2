/*
 * Drives the market panel through three views held in the view field. Open, or UIComponent_OnShow
 * when the panel is shown without Open, picks the view and calls ShowView. ShowView tears down the
 * previous view's timer and subscription, rebuilds the screen through marketScreen.Initialize,
 * then fills its scroll with one MarketOfferData card per offer or slot. Every card action (edit,
 * collect, create, buy slot, buy offer, diamond refresh) and the public RemoveOffer and
 * ModifyPlayerOffer change currency or offers, then refresh the currency panels and redraw the
 * cards of the view that is still showing. Asynchronous answers check view, and sometimes
 * visitedSaveID, before drawing, so an answer that arrives after the player has switched tabs or
 * stalls is not drawn.
 */
using System.Collections;
using System.Collections.Generic;
using Hospital;
using I2.Loc;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The market screen (the boutique). At home it shows the player's own stall: the offers on sale
/// (a tap edits one), the sold ones (a tap collects the coins), the empty slots (a tap puts an
/// item up) and a slot to buy. In another player's spa it shows that player's stall, or Dr Wise's,
/// whose offers can be bought. The global tab shows other players' advertised offers, renewed on
/// a timer or at once for diamonds, optionally only the friends' ones. Shown without Open (a tap
/// on the stall), it opens on the stall of the spa being shown.
/// </summary>
public class MarketInitializer : UIInitializer
{
    /// <summary>
    /// Player draws PharmacyManager.UserOrders and redraws on UserOrdersChanged. Visited draws
    /// visitedOrders, loaded once per ShowView. Global draws globalOrders and keeps a one-second
    /// refresh timer running.
    /// </summary>
    private enum MarketView
    {
        Player,
        Visited,
        Global
    }

    /// <summary>
    /// Localization terms read with ScriptLocalization.Get when a screen or card is built. DR_WISE
    /// serves both as the stall title and as the buyer name on offers bought by Dr Wise.
    /// </summary>
    private const string MARKET_TITLE = "MARKET_TITLE";
    private const string GLOBAL_MARKET_TITLE = "GLOBAL_MARKET_TITLE";
    private const string PLAYER_MARKET_TAB = "MY_MARKET";
    private const string VISITED_MARKET_TAB = "VISITED_MARKET";
    private const string GLOBAL_MARKET_TAB = "GLOBAL_MARKET";
    private const string DR_WISE = "DR_WISE";
    /// <summary>
    /// Shown to the player whenever a remove, advertise or collect call reports failure.
    /// </summary>
    private const string OFFER_CHANGE_FAILED = "OFFER_NO_LONGER_ON_SALE";

    /// <summary>
    /// Left empty in the inspector, it is found among the children or added in Awake, so the rest
    /// of the class never checks it for null.
    /// </summary>
    [SerializeField]
    private MarketScreenController marketScreen;

    [SerializeField]
    private GlobalOfferInitializer globalOfferInitializer;

    /// <summary>
    /// The view ShowView builds. Open, OnShow and the tab toggles set it, and asynchronous
    /// callbacks compare against it to drop answers meant for a view the player has already left.
    /// </summary>
    private MarketView view = MarketView.Player;
    /// <summary>
    /// Null at home. Otherwise it is the save whose stall Visited shows. It also picks the first
    /// tab's label and target in the global view and blocks OpenCreateOffer.
    /// </summary>
    private string visitedSaveID;
    /// <summary>
    /// Set by Open just before base.Open, so an OnShow raised during the opening keeps the view
    /// Open chose instead of recomputing it. Whichever of the two builds the screen first clears
    /// it.
    /// </summary>
    private bool setUpByOpen;
    /// <summary>
    /// Filter applied by ShowGlobalOrders. It is reset to false every time the global view is
    /// built.
    /// </summary>
    private bool friendsOnly;
    /// <summary>
    /// Called once by Exit and then cleared. A show without Open drops it, so an earlier caller's
    /// callback does not run for an unrelated close.
    /// </summary>
    private UnityAction onClosed;
    /// <summary>
    /// Replaced with a new list on every load, so a stale callback cannot alter the list being
    /// drawn.
    /// </summary>
    private List<PharmacyOrder> visitedOrders = new List<PharmacyOrder>();
    private List<PharmacyOrder> globalOrders = new List<PharmacyOrder>();
    /// <summary>
    /// Handle of the running GlobalRefreshTimer. It is non-null only while the global view is
    /// built, and StopGlobalTimer clears it.
    /// </summary>
    private Coroutine globalTimer;
    /// <summary>
    /// The exact manager whose UserOrdersChanged is hooked, kept so Unsubscribe detaches from that
    /// same object. Null when nothing is hooked.
    /// </summary>
    private PharmacyManager subscribedManager;
    /// <summary>
    /// IDs of sold offers whose collect call is still in flight. A second tap on the same card adds
    /// no coins twice.
    /// </summary>
    private readonly HashSet<string> collecting = new HashSet<string>();

    private void Awake()
    {
        if (marketScreen == null)
        {
            marketScreen = GetComponentInChildren<MarketScreenController>(true);
            if (marketScreen == null)
            {
                marketScreen = gameObject.AddComponent<MarketScreenController>();
            }
        }
        if (globalOfferInitializer == null)
        {
            globalOfferInitializer = GetComponent<GlobalOfferInitializer>();
            if (globalOfferInitializer == null)
            {
                globalOfferInitializer = gameObject.AddComponent<GlobalOfferInitializer>();
            }
        }
        // OnShow is static, so it keeps a reference to this object until OnDestroy removes the
        // handler.
        UIComponent.OnShow += UIComponent_OnShow;
    }

    private void OnDestroy()
    {
        UIComponent.OnShow -= UIComponent_OnShow;
        Unsubscribe();
    }

    /// <summary>
    /// Opens the market: on the global tab, or on a stall (the visited player's when a save id is
    /// given or another spa is shown, else the player's own). onClosed runs when it closes.
    /// </summary>
    public void Open(bool showGlobal, string visitedSaveID, UnityAction onClosed)
    {
        this.onClosed = onClosed;
        // An explicit save id wins. Otherwise the id comes from visiting mode, and null means the
        // player is at home.
        this.visitedSaveID = visitedSaveID ?? VisitedSaveID();
        // With showGlobal true the view is Global even while visiting; visitedSaveID stays set, so
        // the first tab then reads VISITED_MARKET and leads back to Visited.
        view = showGlobal ? MarketView.Global : (this.visitedSaveID != null ? MarketView.Visited : MarketView.Player);
        // Already open and active: base.Open is skipped and only the content is rebuilt for the
        // new view.
        if (gameObject.activeInHierarchy && UIManager.isPanelOnStack(UiPanel.MarketScreen))
        {
            ShowView();
            return;
        }
        // Must be set before base.Open, since OnShow may be raised during that call.
        setUpByOpen = true;
        base.Open();
        // A panel shown without its animation raises no OnShow: set it up here then.
        if (setUpByOpen && gameObject.activeInHierarchy)
        {
            setUpByOpen = false;
            ShowView();
        }
    }

    public override void Exit()
    {
        // Timer and subscription are dropped before the panel closes, so neither redraws a hidden
        // screen.
        StopGlobalTimer();
        Unsubscribe();
        base.Exit();
        // The callback is copied and cleared before it runs, so it runs at most once. A callback
        // that reopens the market with a new onClosed also keeps that new one.
        UnityAction closed = onClosed;
        onClosed = null;
        if (closed != null)
        {
            closed();
        }
    }

    /// <summary>
    /// Takes the offer off the stall for DeleteOfferCost diamonds and gives its items back. When
    /// it was sold meanwhile the diamonds go back and the stall shows the sale. onDone runs once
    /// the stall is up to date.
    /// </summary>
    public void RemoveOffer(UnityAction onDone, PharmacyOrder order)
    {
        // For example, with DeleteOfferCost 2 the player pays 2 diamonds up front, and the failure
        // path gives the same 2 back.
        int cost = ReferenceHolder.Get().Pharmacy.DeleteOfferCost;
        // Too few diamonds ends the call silently: no shop is opened, and onDone is not called.
        if (!GameState.Get().RemoveDiamonds(cost, EconomySource.PharmacyRefund))
        {
            return;
        }
        // Success returns order.amount of order.medicine to the player. Both paths end in
        // AfterChange, so the stall is redrawn and onDone runs either way.
        PharmacyManager.Instance.RemoveOrder(order, () =>
        {
            GameState.Get().AddResource(order.medicine, order.amount, true, EconomySource.PharmacyRefund);
            AfterChange(onDone);
        }, ex =>
        {
            GameState.Get().AddDiamonds(cost, EconomySource.PharmacyRefund);
            ShowChangeFailed(ex);
            AfterChange(onDone);
        });
    }

    /// <summary>
    /// Advertises the offer (the advert was paid or the free one used by the caller). onDone runs
    /// once the stall is up to date.
    /// </summary>
    public void ModifyPlayerOffer(UnityAction onDone, PharmacyOrder order)
    {
        // No currency changes hands here. On failure only the message is added, and onDone still
        // runs.
        PharmacyManager.Instance.AdvertiseOrder(order, advertised => AfterChange(onDone), ex =>
        {
            ShowChangeFailed(ex);
            AfterChange(onDone);
        });
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        // The static event fires for every panel; only the market screen is handled.
        if (panel != UiPanel.MarketScreen)
        {
            return;
        }
        // Shown without Open, for example from a tap on the stall: the view follows the spa being
        // shown, and the previous caller's onClosed is forgotten.
        if (!setUpByOpen)
        {
            onClosed = null;
            visitedSaveID = VisitedSaveID();
            view = visitedSaveID != null ? MarketView.Visited : MarketView.Player;
        }
        setUpByOpen = false;
        ShowView();
    }

    /// <summary>
    /// The save id of the spa being visited, or null at home.
    /// </summary>
    private static string VisitedSaveID()
    {
        // No map, or a map not in visiting mode, means the player is at home.
        if (HospitalAreasMapController.Map == null || !HospitalAreasMapController.Map.VisitingMode)
        {
            return null;
        }
        // The visited player's id is read from the host bar. A missing bar, missing controller or
        // empty userID all count as home.
        GameObject hostBar = UIManager.onGetPanelReference(UiPanel.HostBar);
        HostBarController host = hostBar != null ? hostBar.GetComponent<HostBarController>() : null;
        return host != null && !string.IsNullOrEmpty(host.userID) ? host.userID : null;
    }

    #region views

    private void ShowView()
    {
        // Every rebuild first stops the global timer and unhooks the orders event, so switching
        // views never leaves two timers running or the handler hooked twice.
        StopGlobalTimer();
        Unsubscribe();
        PharmacyManager manager = PharmacyManager.Instance;
        switch (view)
        {
            case MarketView.Player:
                marketScreen.Initialize(new LocalMarketScreenData()
                {
                    ScreenTitle = ScriptLocalization.Get(MARKET_TITLE),
                    OnButtonExit = Exit,
                    PlayerMarketButtonData = TabData(PLAYER_MARKET_TAB, true, MarketView.Player),
                    GlobalMarketButtonData = TabData(GLOBAL_MARKET_TAB, false, MarketView.Global)
                });
                // Hooked before drawing, so a change during the refresh below is not missed.
                subscribedManager = manager;
                manager.UserOrdersChanged += PharmacyManager_UserOrdersChanged;
                // Cached orders are drawn at once. The refresh passes no callback, so any later
                // redraw comes only through UserOrdersChanged.
                ShowPlayerOrders();
                manager.RefreshUserOrders(null);
                break;
            case MarketView.Visited:
                // The title is Dr Wise's when the visited id equals CognitoEntry.wiseID, and the
                // plain market title otherwise.
                marketScreen.Initialize(new VisitedMarketScreenData()
                {
                    ScreenTitle = ScriptLocalization.Get(visitedSaveID == CognitoEntry.wiseID ? DR_WISE : MARKET_TITLE),
                    OnButtonExit = Exit,
                    PlayerMarketButtonData = TabData(VISITED_MARKET_TAB, true, MarketView.Visited),
                    GlobalMarketButtonData = TabData(GLOBAL_MARKET_TAB, false, MarketView.Global)
                });
                LoadVisitedOrders();
                break;
            case MarketView.Global:
                friendsOnly = false;
                marketScreen.Initialize(new GlobalMarketScreenData()
                {
                    isInVisitingMode = visitedSaveID != null,
                    ScreenTitle = ScriptLocalization.Get(GLOBAL_MARKET_TITLE),
                    RefreshPrice = manager.GlobalRefreshCost.ToString(),
                    OnButtonExit = Exit,
                    PlayerMarketButtonData = TabData(visitedSaveID != null ? VISITED_MARKET_TAB : PLAYER_MARKET_TAB, false, visitedSaveID != null ? MarketView.Visited : MarketView.Player),
                    GlobalMarketButtonData = TabData(GLOBAL_MARKET_TAB, true, MarketView.Global),
                    OnRefreshOffersButton = BuyGlobalRefresh,
                    OnFriendsOffersToggleValueChange = isOn =>
                    {
                        friendsOnly = isOn;
                        ShowGlobalOrders();
                    }
                });
                // The last fetched offers are drawn immediately. A non-forced load and the timer
                // then keep them current.
                ShowGlobalOrders();
                LoadGlobalOrders(false);
                globalTimer = StartCoroutine(GlobalRefreshTimer());
                break;
        }
        // Called after Initialize, because the currency panels belong to the screen just built.
        SetCurrencyPanels();
    }

    private TogglableButtonData TabData(string label, bool isOn, MarketView target)
    {
        return new TogglableButtonData()
        {
            buttonLabel = ScriptLocalization.Get(label),
            isOn = isOn,
            onToggle = on =>
            {
                // Toggle-off events, and re-selecting the current view, are ignored, so only
                // switching to another tab rebuilds.
                if (!on || view == target)
                {
                    return;
                }
                view = target;
                if (target == MarketView.Global)
                {
                    // Raised only when the player enters the global view through its tab, not when
                    // Open starts there.
                    NotificationCenter.Instance.OnGlobalOffersButtonClicked.Invoke(new BaseNotificationEventArgs());
                }
                ShowView();
            }
        };
    }

    /// <summary>
    /// Either panel may be absent from the current screen and is then skipped.
    /// </summary>
    private void SetCurrencyPanels()
    {
        CurrencyPanelUI soft = marketScreen.GetSoftCurrencyPanel();
        if (soft != null)
        {
            CurrencyPanelInitializer.SetCoinPanel(soft);
        }
        CurrencyPanelUI hard = marketScreen.GetHardCurrencyPanel();
        if (hard != null)
        {
            CurrencyPanelInitializer.SetDiamondPanel(hard);
        }
    }

    private void Unsubscribe()
    {
        if (subscribedManager != null)
        {
            subscribedManager.UserOrdersChanged -= PharmacyManager_UserOrdersChanged;
            subscribedManager = null;
        }
    }

    private void PharmacyManager_UserOrdersChanged()
    {
        // The this != null check uses Unity's destroyed-object test, since the manager may raise
        // the event after this component is gone. Redraws happen only in the Player view while
        // active.
        if (this != null && view == MarketView.Player && gameObject.activeInHierarchy)
        {
            ShowPlayerOrders();
        }
    }

    /// <summary>
    /// The player's offers, then the empty slots, then a slot to buy.
    /// </summary>
    private void ShowPlayerOrders()
    {
        PharmacyManager manager = PharmacyManager.Instance;
        List<MarketOfferData> cards = new List<MarketOfferData>();
        foreach (PharmacyOrder order in manager.UserOrders)
        {
            // Each card's button captures its own offer.
            PharmacyOrder offer = order;
            MarketOfferData data = OfferData(offer);
            if (offer.bought)
            {
                // Offers bought by Dr Wise get their own view and the DR_WISE name. Others show
                // the buyer's name, which is empty when unknown.
                data.viewStrategy = offer.bougthBuyWise ? (MarketOfferPanelViewStrategy)new BoughtByWiseMarketOfferPanelViewStrategy() : new BoughtMarketOfferPanelViewStrategy();
                data.buyerName = offer.bougthBuyWise ? ScriptLocalization.Get(DR_WISE) : UserName(offer.buyerUser);
                data.buyerAvatarData = AvatarData(offer.buyerUser, offer.buyerSaveID);
                data.buttonData = ButtonData(() => CollectOffer(offer));
            }
            else
            {
                data.viewStrategy = new PlayerMarketOfferPanelViewStrategy();
                data.buttonData = ButtonData(() => EditOffer(offer));
            }
            cards.Add(data);
        }
        // Empty slots fill the gap to SlotsCount. With SlotsCount 5 and 3 orders, two empty cards
        // follow; with as many orders as slots, or more, none are added.
        for (int i = manager.UserOrders.Count; i < manager.SlotsCount; i++)
        {
            cards.Add(new MarketOfferData()
            {
                viewStrategy = new EmptyMarketOfferPanelViewStrategy(),
                buttonActive = true,
                buttonData = ButtonData(OpenCreateOffer)
            });
        }
        // The buy-a-slot card is last and priced at ExtraSlotCost.
        if (manager.CanExtendSlots)
        {
            cards.Add(new MarketOfferData()
            {
                viewStrategy = new AdditionalMarketOfferPanelViewStrategy(),
                price = manager.ExtraSlotCost.ToString(),
                buttonData = ButtonData(BuySlot)
            });
        }
        ShowCards(cards);
    }

    private void LoadVisitedOrders()
    {
        // The stall is emptied and drawn first, so the previous stall's offers are not shown while
        // the new ones load.
        visitedOrders = new List<PharmacyOrder>();
        ShowVisitedOrders();
        // The id is captured so the callback can tell whether the player is still looking at the
        // same stall.
        string saveID = visitedSaveID;
        // Dr Wise's offers come straight from the manager, with no request and no wait.
        if (saveID == CognitoEntry.wiseID)
        {
            visitedOrders = PharmacyManager.Instance.GetWiseOrders();
            ShowVisitedOrders();
            return;
        }
        PharmacyManager.Instance.GetVisitedOrders(saveID, orders =>
        {
            // An answer arriving after the player left the Visited view or moved to another stall
            // is dropped. A failure only logs, and the stall stays empty.
            if (view == MarketView.Visited && visitedSaveID == saveID)
            {
                visitedOrders = orders;
                ShowVisitedOrders();
            }
        }, ex => Debug.LogWarning("Visited stall not read: " + (ex != null ? ex.Message : "no answer")));
    }

    private void ShowVisitedOrders()
    {
        List<MarketOfferData> cards = new List<MarketOfferData>();
        foreach (PharmacyOrder order in visitedOrders)
        {
            PharmacyOrder offer = order;
            MarketOfferData data = OfferData(offer);
            if (offer.bought)
            {
                // Sold offers stay on the visited stall, tagged sold, with a button that does
                // nothing.
                data.viewStrategy = new SoldMarketOfferPanelViewStrategy();
                data.offerTag = OfferTag.sold;
                data.buttonData = ButtonData(null);
            }
            else
            {
                data.viewStrategy = new LocalMarketOfferPanelViewStrategy();
                data.buttonData = ButtonData(() => BuyOffer(offer));
            }
            cards.Add(data);
        }
        ShowCards(cards);
    }

    private void LoadGlobalOrders(bool forceRefresh)
    {
        PharmacyManager.Instance.GetGlobalOrders(forceRefresh, orders =>
        {
            // The offers are stored even when the global view is not showing, so the next
            // ShowGlobalOrders, such as a friends toggle, draws them.
            globalOrders = new List<PharmacyOrder>(orders);
            if (view == MarketView.Global && gameObject.activeInHierarchy)
            {
                // The refresh button is reset with the manager's current GlobalRefreshCost each
                // time offers arrive.
                marketScreen.SetRefreshButton(BuyGlobalRefresh, PharmacyManager.Instance.GlobalRefreshCost.ToString(), ResourcesHolder.Get().diamondSprite);
                ShowGlobalOrders();
            }
        }, ex => Debug.LogWarning("Global offers not read: " + (ex != null ? ex.Message : "no answer")));
    }

    private void ShowGlobalOrders()
    {
        List<MarketOfferData> cards = new List<MarketOfferData>();
        foreach (PharmacyOrder order in globalOrders)
        {
            // With the friends toggle on, only offers with isFriendOffer are drawn; the stored
            // list itself stays whole.
            if (friendsOnly && !order.isFriendOffer)
            {
                continue;
            }
            PharmacyOrder offer = order;
            MarketOfferData data = OfferData(offer);
            data.sellerName = UserName(offer.ownerUser);
            // The seller avatar uses the offer's UserID and level 1 when no owner data came with
            // the offer.
            data.sellerAvatarData = AvatarData(offer.ownerUser, offer.UserID);
            if (offer.bought)
            {
                data.viewStrategy = new SoldMarketOfferPanelViewStrategy();
                data.offerTag = OfferTag.sold;
                data.buttonData = ButtonData(null);
            }
            else
            {
                data.viewStrategy = new GlobalMarketOfferPanelViewStrategy();
                data.buttonData = ButtonData(() => BuyOffer(offer));
            }
            cards.Add(data);
        }
        ShowCards(cards);
    }

    /// <summary>
    /// Counts down to the global market's own refresh each second and fetches new offers when it
    /// is over.
    /// </summary>
    private IEnumerator GlobalRefreshTimer()
    {
        // The loop ends by itself once the view leaves Global, and StopGlobalTimer can also end it
        // early.
        while (view == MarketView.Global)
        {
            float left = PharmacyManager.Instance.TimeTillGlobalRefresh;
            TMPro.TextMeshProUGUI timer = marketScreen.GetNewOffersTimer();
            if (timer != null)
            {
                // The cast drops the fraction: 59.7 seconds left shows as 59.
                timer.text = UIController.GetFormattedTime((long)left);
            }
            // While the time left stays at or below zero, a non-forced load is requested on every
            // one-second tick.
            if (left <= 0)
            {
                LoadGlobalOrders(false);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private void StopGlobalTimer()
    {
        if (globalTimer != null)
        {
            StopCoroutine(globalTimer);
            globalTimer = null;
        }
    }

    private void ShowCards(List<MarketOfferData> cards)
    {
        // Without a scroll on the current screen nothing is drawn.
        MarketOffersScrollPanelManager scroll = marketScreen.GetMarketOffersScroll();
        if (scroll == null)
        {
            return;
        }
        // Each call replaces every card, so callers always pass the full list.
        scroll.ClearScroll();
        foreach (MarketOfferData card in cards)
        {
            scroll.AddView(card);
        }
    }

    private MarketOfferData OfferData(PharmacyOrder order)
    {
        return new MarketOfferData()
        {
            offerIcon = ResourcesHolder.Get().GetSpriteForCure(order.medicine),
            offerName = ResourcesHolder.Get().GetNameForCure(order.medicine),
            offerAmount = "x" + order.amount,
            price = order.pricePerUnit.ToString(),
            offerTag = order is PharmacyOrderAdvertised && !order.IsExpired() ? OfferTag.advertisement : OfferTag.none,
            buttonActive = true
        };
    }

    /// <summary>
    /// A null onClick gives a button that does nothing, as used for sold cards.
    /// </summary>
    private static ButtonUI2Data ButtonData(UnityAction onClick)
    {
        return new ButtonUI2Data()
        {
            onClick = onClick
        };
    }

    private static string UserName(PublicSaveModel user)
    {
        // A missing user or name yields an empty string rather than null.
        return user != null && !string.IsNullOrEmpty(user.Name) ? user.Name : string.Empty;
    }

    private static PlayerAvatarData AvatarData(PublicSaveModel user, string saveID)
    {
        return new PlayerAvatarData()
        {
            playerLevel = user != null ? user.Level : 1,
            saveID = saveID
        };
    }

    #endregion

    #region actions

    private void EditOffer(PharmacyOrder order)
    {
        UIManager.onGetPanelReference(UiPanel.EditOfferPopup).GetComponent<EditOfferInitializer>().Open(order);
    }

    /// <summary>
    /// Takes the coins of a sold offer and clears it from the stall; the coins go back when the
    /// stall could not be cleared.
    /// </summary>
    private void CollectOffer(PharmacyOrder order)
    {
        // Add returns false while the same offer is already being collected, so a repeated tap is
        // ignored.
        if (!collecting.Add(order.ID))
        {
            return;
        }
        // Coins are credited before the server answers. With pricePerUnit 40 the player gains 40
        // at once, and the failure path takes the same 40 back.
        GameState.Get().AddCoins(order.pricePerUnit, EconomySource.PharmacyItemSold);
        PharmacyManager.Instance.CollectOrder(order, () =>
        {
            // The ID is released on both paths so the card can be tapped again.
            collecting.Remove(order.ID);
            SetCurrencyPanels();
        }, ex =>
        {
            collecting.Remove(order.ID);
            GameState.Get().RemoveCoins(order.pricePerUnit, EconomySource.RollbackPharmacyCollect);
            ShowChangeFailed(ex);
            SetCurrencyPanels();
        });
    }

    private void OpenCreateOffer()
    {
        // Offers can be created only at home and only while the manager reports a free slot.
        if (visitedSaveID != null || !PharmacyManager.Instance.HasFreeSlot)
        {
            return;
        }
        UIManager.onGetPanelReference(UiPanel.CreateOfferScreen).GetComponent<CreateOfferInitializer>().Open();
    }

    private void BuySlot()
    {
        PharmacyManager manager = PharmacyManager.Instance;
        if (!manager.CanExtendSlots)
        {
            return;
        }
        // A failed diamond charge sends the player to the diamond shop, and no slot is added.
        if (!GameState.Get().RemoveDiamonds(manager.ExtraSlotCost, EconomySource.PharmacyExtendSlots))
        {
            OpenDiamondShop();
            return;
        }
        manager.AddSlot();
        SetCurrencyPanels();
    }

    private void BuyOffer(PharmacyOrder order)
    {
        // The purchase itself belongs to globalOfferInitializer. Its callback refreshes currency
        // and redraws the visited or global cards; in the Player view only currency is refreshed.
        globalOfferInitializer.BuyOffer(order, () =>
        {
            SetCurrencyPanels();
            if (view == MarketView.Visited)
            {
                ShowVisitedOrders();
            }
            else if (view == MarketView.Global)
            {
                ShowGlobalOrders();
            }
        });
    }

    /// <summary>
    /// New global offers now, for the diamonds the time left is worth.
    /// </summary>
    private void BuyGlobalRefresh()
    {
        // The cost is read at tap time, so it matches what the refresh button last showed only if
        // it has not changed since.
        int cost = PharmacyManager.Instance.GlobalRefreshCost;
        if (!GameState.Get().RemoveDiamonds(cost, EconomySource.PharmacyRefresh))
        {
            OpenDiamondShop();
            return;
        }
        SetCurrencyPanels();
        // A forced load asks for new offers instead of a cached answer.
        LoadGlobalOrders(true);
    }

    private static void OpenDiamondShop()
    {
        // The funnel is set before the shop opens, so the purchase is attributed to missing
        // diamonds.
        AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
        UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(IAPShopSection.sectionDiamonds, () => { });
        UIManager.onShowPanel(UiPanel.IAPShopPopup);
    }

    private void AfterChange(UnityAction onDone)
    {
        SetCurrencyPanels();
        // The stall is redrawn only if the player is still on their own stall, while onDone always
        // runs.
        if (view == MarketView.Player && gameObject.activeInHierarchy)
        {
            ShowPlayerOrders();
        }
        if (onDone != null)
        {
            onDone();
        }
    }

    private static void ShowChangeFailed(System.Exception ex)
    {
        // A null exception is logged as "no answer". The player sees the localized
        // OFFER_NO_LONGER_ON_SALE message in every case.
        Debug.LogWarning("Market offer not changed: " + (ex != null ? ex.Message : "no answer"));
        MessageController.instance.ShowMessage(ScriptLocalization.Get(OFFER_CHANGE_FAILED));
    }

    #endregion
}
