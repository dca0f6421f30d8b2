/*
 * Copies the title, navigation and tips actions, and page counters into the header; the machine
 * button, staff portrait and bounce flag are not set here.
 */
namespace MyBeautyFactory {

public class ServiceHoverHeaderViewStrategy
{
  public void SetView(ServiceHoverHeaderData data, ServiceHoverHeaderUI panel)
  {
    panel.SetTitleLoc(data.titleTerm);
    panel.SetPreviousServiceButton(data.previousServiceButtonAction);
    panel.SetNextServiceButton(data.nextServiceButtonAction);
    panel.SetTipsButton(data.tipsButtonAction);
    panel.SetPaginationIndicator(data.currentPageId, data.totalPagesCount);
  }
}

}
