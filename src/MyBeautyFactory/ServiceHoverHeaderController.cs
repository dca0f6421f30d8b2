/*
 * View holder for the header: on create it activates itself and lets data.viewStrategy fill the
 * ServiceHoverHeaderUI; on destroy it only deactivates.
 */
using SmartUI;

namespace MyBeautyFactory {

public class ServiceHoverHeaderController : IItemViewHolder<ServiceHoverHeaderData, ServiceHoverHeaderUI>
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

  protected virtual void SetCardData(ServiceHoverHeaderData data)
  {
    ServiceHoverHeaderUI panel = GetPopupUI();
    data.viewStrategy.SetView(data, panel);
  }
}

}
