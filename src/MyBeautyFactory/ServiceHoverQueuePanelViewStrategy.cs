/*
 * Sets the enlarge button data, rebuilds the slots and sets the label, then shows the enlarge
 * button only when its data is non-null.
 */
namespace MyBeautyFactory {

public class ServiceHoverQueuePanelViewStrategy
{
  public void SetView(ServiceHoverQueuePanelData data, ServiceHoverQueuePanelUI panel)
  {
    panel.SetEnlargeButton(data.enlargeButtonData);
    panel.SetQueueSlots(data.slotsData);
    panel.SetNextInQueueLabelActive(data.nextInQueueLabelActive);
    panel.SetEnlargeButtonActive(data.enlargeButtonData != null);
  }
}

}
