/*
 * View holder for the queue panel: it activates itself on create and lets data.viewStrategy fill
 * the panel, and GetSlotsManager exposes the panel's slot manager.
 */
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory {
public class ServiceHoverQueuePanelController : IItemViewHolder<ServiceHoverQueuePanelData, ServiceHoverQueuePanelUI>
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
  
  protected virtual void SetCardData(ServiceHoverQueuePanelData data)
  {
    ServiceHoverQueuePanelUI panel = GetPopupUI();
    data.viewStrategy.SetView(data, panel);
  }

  /// <summary>
  /// Lets callers reach individual slot views after the panel is built.
  /// </summary>
  public ServiceHoverQueuePanelSlotsManager GetSlotsManager()
  {
    ServiceHoverQueuePanelUI panel = GetPopupUI();
    return panel.GetSlotsManager();
  }
}

}
