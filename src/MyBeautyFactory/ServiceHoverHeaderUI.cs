/*
 * Holds the service hover header widgets and exposes one setter for each: localized title,
 * production-machine button with icon and bounce, previous, next and tips buttons, staff portrait
 * and pagination indicator.
 */
using I2.Loc;
using SimpleUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {

public class ServiceHoverHeaderUI : MonoBehaviour
{
  [SerializeField] private Localize titleLoc;
  [SerializeField] private ButtonUI productionMachineButton;
  [SerializeField] private ButtonUI previousServiceButton;
  [SerializeField] private ButtonUI nextServiceButton;
  [SerializeField] private ButtonUI tipsButton;
  [SerializeField] private StaffPortraitController staffPortrait;
  [SerializeField] private PaginationIndicatorController paginationIndicator;

  public void SetTitleLoc(string term)
  {
    // The term is resolved through the I2 Localize component instead of being set as raw text.
    titleLoc.SetTerm(term, null);
  }

  public void SetProductionMachineButton(UnityAction onClick, Sprite productionMachineIcon, bool isBouncing, bool isMachineButtonActive = true)
  {
    // isMachineButtonActive is passed in the SetButton slot where the other buttons pass a fixed
    // true, so this button alone can vary it.
    productionMachineButton.SetButton(onClick, null, null, productionMachineIcon, isMachineButtonActive, false);
    productionMachineButton.SetBouncing(isBouncing);
  }

  public void SetPreviousServiceButton(UnityAction onClick)
  {
    previousServiceButton.SetButton(onClick, null, null, null, true, false);
    // The button is shown only when an action exists; the next and tips setters follow the same
    // rule.
    previousServiceButton.SetButtonActive(onClick != null);
  }

  public void SetNextServiceButton(UnityAction onClick)
  {
    nextServiceButton.SetButton(onClick, null, null, null, true, false);
    nextServiceButton.SetButtonActive(onClick != null);
  }
  
  public void SetTipsButton(UnityAction onClick)
  {
    tipsButton.SetButton(onClick, null, null, null, true, false);
    tipsButton.SetButtonActive(onClick != null);
  }

  public void SetStaffPortrait(StaffPortraitData data)
  {
    staffPortrait.Initialize(data);
  }
  
  public void SetPaginationIndicator(int currentPageId, int totalPagesCount)
  {
    paginationIndicator.SetPaginationIndicator(currentPageId, totalPagesCount);
  }
}

}
