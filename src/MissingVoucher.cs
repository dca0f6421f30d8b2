/*
 * Describes a voucher shortfall for a missing-resource list, with the same prefab setup as other
 * missing resources: a cloned panel under the parent shows the amount and the voucher particle
 * sprite. BuyResource adds the missing vouchers to GameState and reports an economy event with
 * vouchers in and diamonds out. The diamond price comes from DiamondCostCalculator, and category
 * and origin are returned as given, with origin defaulting to empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissingVoucher : IMissingResource
{
    private int missingAmount;
    private string category = string.Empty;
    private string origin = string.Empty;

    public MissingVoucher(int missingAmount, string category, string origin = "")
    {
        this.missingAmount = missingAmount;
        this.category = category;
        this.origin = origin;
    }

    public void Initialize(GameObject prefab, RectTransform parent)
    {
        GameObject panelPrefab = UnityEngine.Object.Instantiate(prefab);
        panelPrefab.transform.SetParent(parent.transform);
        // SetParent keeps the world transform by default, so the scale is reset to one after
        // reparenting.
        panelPrefab.transform.localScale = Vector3.one;
        panelPrefab.transform.GetChild(0).gameObject.GetComponent<TMPro.TextMeshProUGUI>().text =
            missingAmount.ToString();
        panelPrefab.GetComponent<Image>().sprite =
            ReferenceHolder.Get().giftSystem.particleSprites[(int)ResourceType.Voucher];
    }

    /// <summary>
    /// The diamond amount in the analytics event comes from GetCost at the time of the call.
    /// </summary>
    public void BuyResource()
    {
        GameState.Get().AddResource(ResourceType.Voucher,
            missingAmount, EconomySource.MissingVoucher, true);
        AnalyticsController.instance.ReportEconomyEvent(EconomyItem.voucher, "voucher", missingAmount,
            TransactionVector.IN, EconomyCurrency.Diamonds, EconomySource.buy_missing_resources_popup,
                GetCost(), TransactionVector.OUT);
    }

    public int GetCost()
    {
        return DiamondCostCalculator.GetMissingVoucherCost(missingAmount);
    }

    public int GetAmount()
    {
        return missingAmount;
    }

    public Sprite GetSprite()
    {
        return ReferenceHolder.Get().giftSystem.particleSprites[(int)ResourceType.Voucher];
    }

    public string GetOrigin()
    {
        return origin;
    }

    public string GetCategory()
    {
        return category;
    }
}
