/*
 * View holder for one queue slot: it activates on create, renders through data.viewStrategy, and
 * deactivates on destroy.
 */
using SmartUI;
using MireTra;

namespace MyBeautyFactory {

public class ServiceHoverQueueSlotController : IItemViewHolder<ServiceHoverQueueSlotData, ServiceHoverQueueSlotUI>
{
  public override void OnViewCreate()
  {
    gameObject.SetActive(true);
    SetCardData(data);
  }

  public override void OnViewDestroy()
  {
    gameObject.SetActive(false);
  }
  
  protected virtual void SetCardData(ServiceHoverQueueSlotData data)
  {
    ServiceHoverQueueSlotUI panel = GetPopupUI();
    data.viewStrategy.SetView(data, panel);
  }

  /// <summary>
  /// Gives callers the customer portrait controller from the bound slot UI.
  /// </summary>
  public ServiceCustomerPortraitController GetCustomerPortrait()
  {
    ServiceHoverQueueSlotUI panel = GetPopupUI();
    return panel.GetCustomerPortrait();
  }
}

}
