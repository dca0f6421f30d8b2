/*
 * When its view is created, this item view holder shows its game object and fills the attached
 * ClientToolTipItemPanelUI from the holder's data through a new panel view. When its view is
 * destroyed, it only hides the object.
 */
using UnityEngine;

public class ClientToolTipGridItemController : SmartUI.IItemViewHolder<ClientToolTipItemData, ClientToolTipItemPanelUI>
{
    public override void OnViewCreate()
    {
        gameObject.SetActive(true);
        // If the object or its panel component is missing, SetClientData logs and leaves the item
        // blank.
        SetClientData(data);
    }

    private void SetClientData(ClientToolTipItemData data)
    {
        if (gameObject == null)
        {
            Debug.LogError("controller is null");
            return;
        }

        ClientToolTipItemPanelUI ui = gameObject.GetComponent<ClientToolTipItemPanelUI>();
        if (ui == null)
        {
            Debug.LogError("ui is null");
            return;
        }

        var view = new ClientToolTipGridItemPanelView();
        view.SetView(data, ui);
    }

    public override void OnViewDestroy()
    {
        gameObject.SetActive(false);
    }
}
