/*
 * Represents a shortfall of one medicine. It draws an icon with the medicine image and amount, and
 * prices it at the medicine's diamond price times the amount. On purchase it adds the medicine to
 * the game state, reports enhanced items to analytics and refreshes a matching production button
 * badge.
 */
using UnityEngine;
using TMPro;
using Hospital;
using UnityEngine.UI; // Required when using UI elements.

public class MissingMedicine : IMissingResource
{
    private int missingAmount;
    private MedicineDatabaseEntry med;
    private string origin = string.Empty;
    private string category = string.Empty;

    public MissingMedicine(MedicineDatabaseEntry med, int missingAmount, string category, string origin = "")
    {
        this.missingAmount = missingAmount;
        this.med = med;
        this.origin = origin;
        this.category = category;
    }

    public void Initialize(GameObject prefab, RectTransform parent)
    {
        // Needs an Image on the prefab's root and a TextMeshProUGUI on its first child.
        GameObject go = Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform);
        go.transform.localScale = Vector3.one;
        go.GetComponent<Image>().sprite = med.image;
        go.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = missingAmount.ToString();
    }

    public void BuyResource()
    {
        GameState.Get().AddResource(med.GetMedicineRef(), missingAmount, true, EconomySource.MissingResourcesBuy);
        // Only Enhanced medicines are reported, with GetCost recomputed as the diamond amount
        // spent.
        if (med.GetMedicineRef().type == MedicineType.Enhanced)
        {
            AnalyticsController.instance.ReportEconomyEvent(EconomyItem.enhancement, med.name, missingAmount, TransactionVector.IN, EconomyCurrency.Diamonds, EconomySource.buy_missing_resources_popup, GetCost(), TransactionVector.OUT);
        }
        
        // FindObjectsOfType scans the scene's active objects, and only the first button whose
        // medicine matches is refreshed.
        ProductionHoverDraggableElement[] productionButtons = GameObject.FindObjectsOfType<ProductionHoverDraggableElement>();
        foreach (ProductionHoverDraggableElement prb in productionButtons)
        {
            if (prb.GetMedicine() == med.GetMedicineRef())
            {
                prb.UpdateBadgeVisibility();
                break;
            }
        }
    }

    public int GetCost()
    {
        // Example: a DiamondPrice of 3 with 5 missing gives 15.
        return med.DiamondPrice * missingAmount;
    }

    public int GetAmount()
    {
        return missingAmount;
    }

    public Sprite GetSprite()
    {
        return med.image;
    }

    public string GetOrigin()
    {
        return origin;
    }

    public string GetCategory()
    {
        return category;
    }

    public MedicineDatabaseEntry GetMedicine()
    {
        return med;
    }
}
