/*
 * Describes a shortfall of the Eperg resource for a missing-resource list. Initialize clones a
 * prefab under the given parent, writes the amount into the first child's text and sets the icon
 * from the gift system's particle sprites. GetCost turns the amount into diamonds through
 * DiamondCostCalculator, and origin and category are both empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissingPositiveEnergy : IMissingResource
{
    private int missingAmount;

    public MissingPositiveEnergy(int missingAmount)
    {
        this.missingAmount = missingAmount;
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
            ReferenceHolder.Get().giftSystem.particleSprites[(int)ResourceType.Eperg];
    }

    public void BuyResource()
    {
    }

    public int GetCost()
    {
        return DiamondCostCalculator.GetMissingPositiveCost(missingAmount);
    }

    public int GetAmount()
    {
        return missingAmount;
    }

    public Sprite GetSprite()
    {
        return ReferenceHolder.Get().giftSystem.particleSprites[(int)ResourceType.Eperg];
    }

    public string GetOrigin()
    {
        return string.Empty;
    }

    public string GetCategory()
    {
        return string.Empty;
    }
}
