/*
 * Renders an empty queue slot: the remove-from-queue tag plays that animation and hands the data
 * to SetDataOnRemoveFromQueueAnimationExit; any other tag resets the panel and shows the facility
 * icon and empty label.
 */
using MireTra;
namespace MyBeautyFactory {

public class EmptyServiceHoverQueueSlotViewStrategy : ServiceHoverQueueSlotViewStrategy
{
  public override void SetView(ServiceHoverQueueSlotData data, ServiceHoverQueueSlotUI panel)
  {
    if (data.animationTag == ServiceHoverQueueSlotUI.SlotAnimationTag.removeFromQueue)
    {
      panel.SetAnimation(data.animationTag);
      panel.SetDataOnRemoveFromQueueAnimationExit(data);
    }
    else
    {
      ClearPanel(panel);
      panel.SetFacilityIcon(data.facilityIconSprite);
      panel.SetEmptyLabelActive(true);
      panel.SetFacilityIconActive(true);
    }
  }
}

}
