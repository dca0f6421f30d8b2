/*
 * A grid item holder for the prerequisite tooltip grid. When its view is created, it activates its
 * GameObject and hands the holder's data and the panel UI on the same object to a panel view. When
 * the view is destroyed, it deactivates the object instead of destroying it.
 */
using SmartUI;
using UnityEngine;

public class PrerequisitesToolTipGridItemController : IItemViewHolder<PrerequisitesToolTipItemData, PrerequisitesToolTipItemPanelUI>
{
    public override void OnViewCreate()
    {
        gameObject.SetActive(true);
        SetPrerequsit(data);
    }

    /// <summary>
    /// Logs and returns without filling the panel if the GameObject is gone or lacks a
    /// PrerequisitesToolTipItemPanelUI. Each call creates a new panel view.
    /// </summary>
    private void SetPrerequsit(PrerequisitesToolTipItemData data)
    {
        if (gameObject == null)
        {
            Debug.LogError("controller is null");
            return;
        }
        var panelUI = gameObject.GetComponent<PrerequisitesToolTipItemPanelUI>();
        if(panelUI == null)
        {
            Debug.LogError("ui is null");
            return;
        }

        var panelView = new PrerequisitesToolTipGridItemPanelView();
        panelView.SetView(data, panelUI);
    }

    public override void OnViewDestroy()
    {
        gameObject.SetActive(false);   
    }
}
