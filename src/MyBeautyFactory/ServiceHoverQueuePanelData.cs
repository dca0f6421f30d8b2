/*
 * Input for ServiceHoverQueuePanelViewStrategy; a null enlargeButtonData hides the enlarge button.
 */
using UnityEngine;

namespace MyBeautyFactory {
public class ServiceHoverQueuePanelData
{
  public ServiceHoverQueuePanelViewStrategy viewStrategy;
  public ServiceHoverQueueSlotData[] slotsData;
  public ButtonUI2Data enlargeButtonData;
  public bool nextInQueueLabelActive;
}

}
