/*
 * Represents a coin shortfall that can be shown as an icon, priced in diamonds through
 * DiamondCostCalculator, and bought by adding the coins to the game state.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MissingCoin : IMissingResource
{
    private int missingAmount;
    private string category = string.Empty;
    private string origin = string.Empty;

    public MissingCoin(int missingAmount, string category, string origin = "")
    {
        this.missingAmount = missingAmount;
        this.category = category;
        this.origin = origin;
    }

    public void Initialize(GameObject prefab, RectTransform parent)
    {
        // The instance is parented under the given RectTransform with unit scale. Its first child
        // must hold a TextMeshProUGUI for the amount, and its root must hold an Image for the
        // sprite.
        GameObject go = Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform);
        go.transform.localScale = Vector3.one;
        go.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = missingAmount.ToString();
        go.GetComponent<Image>().sprite = ReferenceHolder.Get().giftSystem.particleSprites[0];
    }

    public void BuyResource()
    {
        // Only credits the coins; no diamonds are removed in this method.
        GameState.Get().AddResource(ResourceType.Coin, missingAmount, EconomySource.MissingCoins);
    }

    public int GetCost()
    {
        return DiamondCostCalculator.GetMissingCoinsCost(missingAmount);
    }

    public int GetAmount()
    {
        return missingAmount;
    }

    public Sprite GetSprite()
    {
        return ReferenceHolder.Get().giftSystem.particleSprites[0];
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
