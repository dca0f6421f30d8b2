/*
 * View holder for one treatment grid row. OnViewCreate activates the row and fills it from its
 * inherited data through a new panel view, using the TreatmentToolTipItemPanelUI on the same
 * object. It logs and stops if that component is absent. OnViewDestroy only deactivates the row.
 */
using SmartUI;
using UnityEngine;

public class TreatmentToolTipGridItemController : IItemViewHolder<TreatmentToolTipItemData, TreatmentToolTipItemPanelUI>
{
    public override void OnViewCreate()
    {
        gameObject.SetActive(true);
        SetClientData(data);
    }
    
    private void SetClientData(TreatmentToolTipItemData data)
    {
        if (gameObject == null)
        {
            Debug.LogError("controller is null");
            return;
        }

        TreatmentToolTipItemPanelUI ui = gameObject.GetComponent<TreatmentToolTipItemPanelUI>();
        if (ui == null)
        {
            Debug.LogError("ui is null");
            return;
        }

        
        var view = new TreatmentToolTipGridItemPanelView();
        view.SetView(data,ui);
    }

    public override void OnViewDestroy()
    {
        gameObject.SetActive(false);
    }
}
