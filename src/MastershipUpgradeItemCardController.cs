/*
 * Fills a card for one medicine needed by a mastership upgrade and lets the player buy the
 * shortfall with diamonds. SetUpgradableItemCard stores the medicine, required amount and upgrade
 * flag that RefreshView and BuyMissing both read, so it must run first. When diamonds fall short,
 * BuyMissing opens the shop's diamond section instead of buying.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.UI;

public class MastershipUpgradeItemCardController : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI itemAmountTexts;

    [SerializeField]
    private GameObject itemGotIt;

    [SerializeField]
    private GameObject itemMissing;

    [SerializeField]
    private TMPro.TextMeshProUGUI itemPriceTexts;
    private bool canUpdateMastery;
    private MedicineRef med;

    [SerializeField]
    private Image medsImage;
    private int neededItemsAmount;

    public void SetUpgradableItemCard(MedicineRef med, int neededItemsAmount, bool canUpdateMastery)
    {
        // On null the card keeps whatever medicine and amounts it held before.
        if (med == null)
        {
            Debug.LogError("masterableObject is null");
            return;
        }
        this.med = med;
        this.neededItemsAmount = neededItemsAmount;
        this.canUpdateMastery = canUpdateMastery;
        MedicineDatabaseEntry medicineInfos = ResourcesHolder.Get().GetMedicineInfos(med);
        medsImage.sprite = medicineInfos.image;
        RefreshView();
    }

    private void RefreshView()
    {
        if (canUpdateMastery)
        {
            GameState gameState = GameState.Get();
            int cureCount = gameState.GetCureCount(med);

            // The count text starts hidden and is shown, in red, only when the requirement is not
            // met.
            itemAmountTexts.gameObject.SetActive(false);

            itemAmountTexts.text = cureCount + "/" + neededItemsAmount;
            // Cost is the per-unit diamond price times the shortfall, e.g. price 3, need 5, have 2
            // gives 9.
            itemPriceTexts.text = "" + ResourcesHolder.Get().medicines
                .cures[(int)med.type].medicines[med.id]
                .DiamondPrice * (neededItemsAmount - cureCount);
            if (cureCount >= neededItemsAmount)
            {
                this.itemMissing.SetActive(false);
                this.itemGotIt.SetActive(true);
            }
            else
            {
                this.itemMissing.SetActive(true);
                this.itemGotIt.SetActive(false);
                itemAmountTexts.gameObject.SetActive(true);
                itemAmountTexts.color = Color.red;
            }
        }
        else
        {
            // With the upgrade flag off the item simply shows as obtained.
            this.itemMissing.SetActive(false);
            this.itemGotIt.SetActive(true);
        }
    }

    public void BuyMissing()
    {
        GameState instance = GameState.Get();
        int cureCount = instance.GetCureCount(med);

        int price = ResourcesHolder.Get().medicines
            .cures[(int)med.type].medicines[med.id]
            .DiamondPrice * (neededItemsAmount - cureCount);

        int howManyItemNeedToComplete = neededItemsAmount - cureCount;
        // Uses the same price formula as the display, so the buy matches the shown cost.
        if (instance.DiamondAmount >= price)
        {
            // The storage counter gets an Add here and a matching Remove of the bought amount when
            // the gift particle's completion callback runs.
            UIController.get.storageCounter.Add(false,true);
            instance.RemoveDiamonds(price, EconomySource.MissingResourcesRotatableUpgrade, true);
            instance.AddResource(med, howManyItemNeedToComplete, true, EconomySource.RotatableUpgrade);

            ReferenceHolder.Get().giftSystem.CreateGiftParticle(
                SimpleUI.GiftType.Special,
                Camera.main.ScreenToWorldPoint(Input.mousePosition),
                howManyItemNeedToComplete,
                0.5f,
                1.75f,
                Vector3.one,
                new Vector3(1f, 1f, 1f),
                ResourcesHolder.Get().GetSpriteForCure(med),
                null,
                () =>
                {
                    UIController.get.storageCounter.Remove(howManyItemNeedToComplete,false, true);
                });

            // Redraws the card with the cure count after the purchase.
            RefreshView();
        }
        else
        {  
            // Sets the funnel to missing diamonds before showing the shop panel and opening its
            // diamond section.
            AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
            IAPShopUI popup = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();

            UIManager.onShowPanel(UiPanel.IAPShopPopup);
            popup.Open(IAPShopSection.sectionDiamonds, () => {});
        }
    }
}
