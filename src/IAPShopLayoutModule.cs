/*
 * Builds one section of the purchase shop. InitializeModule collects card prefabs keyed by package
 * ID and asks the subclass for its offer dictionary through GetShopData. It then spawns one card
 * per offer into the grid layout and keeps the spawned cards in listOfOffers. RefreshData and
 * RefreshLayouts pass the call on to every spawned card, and RefreshLayouts also reapplies the
 * visibility the subclass reports. RefreshLayout tears the cards down and rebuilds them, and the
 * beginner bundle's after-purchase callback uses it to drop that offer from the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using MyBeautyFactory;

public abstract class IAPShopLayoutModule : MonoBehaviour
{
    /// <summary>
    /// Holds the cards spawned by the last InitializeModule call; each build replaces it with a new
    /// list, and DestroyModule empties it.
    /// </summary>
    public List<OfferUICard> listOfOffers;
    [SerializeField]
    protected GameObject CreativeOfferPrefab;
    [SerializeField]
    private List<GameObject> elementsListPrefabs;
    [SerializeField]
    private HorizontalCustomLayoutGroup gridLayout;

    public void InitializeModule(IAPShopData shopData)
    {
        listOfOffers = new List<OfferUICard>();
        Dictionary<IAPShopPackageID, OfferUICard> dictOfPrefabs = new Dictionary<IAPShopPackageID, OfferUICard>();
        // Prefabs from this module and from the controller's bundle list share one dictionary. An
        // ID found in both lists, or twice in one list, makes Add throw and stops the build. Every
        // prefab must carry an OfferUICard, since its ID is read straight away.
        foreach (GameObject item in elementsListPrefabs)
        {
            OfferUICard element = item.GetComponent<OfferUICard>();
            dictOfPrefabs.Add(element.ID, element);
        }
        foreach (var item in ReferenceHolder.Get().IAPShopController.bundlesListPrefabs)
        {
            OfferUICard element = item.GetComponent<OfferUICard>();
            dictOfPrefabs.Add(element.ID, element);
        }
        Dictionary<IAPShopPackageID, OfferCard> shopData_dict = GetShopData(shopData);
        foreach (var pair in shopData_dict) {
            GameObject uiPrefab = null;
            // All creative IAP offers whose package key name starts with bundle_Creative use the
            // one creative prefab. Any other offer needs a prefab with a matching ID, and offers
            // with neither are skipped.
            if (pair.Value.IsCreative() && pair.Value.IsIAPOffer() && pair.Key.ToString().StartsWith("bundle_Creative")) {
                uiPrefab = CreativeOfferPrefab;
            }
            else if (dictOfPrefabs.ContainsKey(pair.Key))
            {
                uiPrefab = dictOfPrefabs[pair.Key].gameObject;
            }
            if (uiPrefab == null) continue;
            // Without a grid every offer is skipped, so listOfOffers stays empty.
            if (gridLayout == null) continue;
            GameObject spawnedOffer = GameObject.Instantiate(uiPrefab, gridLayout.transform);
            gridLayout.AddElement(spawnedOffer);
            OfferUICard newlyInstantiatedUICard = spawnedOffer.GetComponent<OfferUICard>();
            // The model must be assigned before Initialize and RefreshData run on the spawned
            // card.
            newlyInstantiatedUICard.model = shopData_dict[pair.Key];
            newlyInstantiatedUICard.Initialize();
            newlyInstantiatedUICard.RefreshData();
            listOfOffers.Add(newlyInstantiatedUICard);
            // Only the beginner bundle is removed from the shop after purchase.
            if (pair.Value.ID == IAPShopPackageID.bundle_BeginnersBundle1)
            {
                AssignDelegateRemovingOfferAfterPurchase(shopData, shopData_dict, pair);
            }
        }
    }

    /// <summary>
    /// Replaces the offer's SpecialActionAfterBuy. After purchase, the new action removes the entry
    /// from the dictionary that GetShopData returned and rebuilds the module from shopData. The
    /// ContainsKey check makes a repeated call do nothing, and once the entry is gone the rebuild
    /// no longer spawns or hooks that offer.
    /// </summary>
    private void AssignDelegateRemovingOfferAfterPurchase(IAPShopData shopData, Dictionary<IAPShopPackageID, OfferCard> data, KeyValuePair<IAPShopPackageID, OfferCard> pair)
    {
        pair.Value.SpecialActionAfterBuy = delegate
        {
            if (data.ContainsKey(pair.Value.ID))
            {
                data.Remove(pair.Value.ID);
                RefreshLayout(shopData);
            }
        };
    }

    public virtual void RefreshData()
    {
        for(int i = 0; i < listOfOffers.Count; i++) {
            listOfOffers[i].RefreshData();
        }
    }

    /// <summary>
    /// Unlike RefreshData, this also reapplies the module's visibility from
    /// IsModuleAccesibleToPlayer.
    /// </summary>
    public void RefreshLayouts() {
        for (int i = 0; i < listOfOffers.Count; i++) {
            listOfOffers[i].RefreshLayout();
        }
        ToggleModuleVisitlibity(IsModuleAccesibleToPlayer());
    }

    /// <summary>
    /// The active state changes only when it differs from the requested one. When hiding, the
    /// height is set to zero and the width kept, so a size of (800, 400) becomes (800, 0).
    /// </summary>
    public void ToggleModuleVisitlibity(bool visible) {
        if(gameObject.activeInHierarchy == !visible) {
            gameObject.SetActive(visible);
        }
        if (!visible) {
            Vector2 currentSize = gameObject.GetComponent<RectTransform>().sizeDelta;
            Vector2 newSize = new Vector2(currentSize.x, 0);
            gameObject.GetComponent<RectTransform>().sizeDelta = newSize;
        }
    }

    public abstract bool IsModuleAccesibleToPlayer();

    /// <summary>
    /// Destroying first keeps the old cards from staying next to the newly spawned ones.
    /// </summary>
    public void RefreshLayout(IAPShopData data) {
        DestroyModule();
        InitializeModule(data);
    }

    /// <summary>
    /// Clears the grid, then destroys each tracked card's object and empties the list so a
    /// following build starts from nothing.
    /// </summary>
    private void DestroyModule() {
        gridLayout.ClearContent();
        if(listOfOffers != null && listOfOffers.Count > 0) {
            foreach(OfferUICard offer in listOfOffers) {
                Destroy(offer.gameObject);
            }
            listOfOffers.Clear();
        }
    }

    protected abstract Dictionary<IAPShopPackageID, OfferCard> GetShopData(IAPShopData shopData);
}
