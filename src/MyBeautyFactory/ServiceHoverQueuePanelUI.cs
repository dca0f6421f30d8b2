/*
 * Rebuilds queue slot views, keeps the enlarge button after them, sizes the grid constraint count,
 * and toggles the next-in-queue label and enlarge button.
 */
using SimpleUI;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory {

public class ServiceHoverQueuePanelUI : MonoBehaviour
{
  [SerializeField] private GameObject nextInQueueLabel;
  [SerializeField] private ServiceHoverQueuePanelSlotsManager slotsManager;
  [SerializeField] private ButtonUI2 enlargeButton;
  [SerializeField] private GridLayoutGroup slotsGrid;

  public void SetNextInQueueLabelActive(bool setActive)
  {
    nextInQueueLabel.SetActive(setActive);
  }

  public void SetEnlargeButtonActive(bool setActive)
  {
    enlargeButton.SetButtonActive(setActive);
  }

  public void SetEnlargeButton(ButtonUI2Data data)
  {
    // Null data keeps the button's previous setup; its visibility is set separately.
    if (data != null)
    {
      enlargeButton.SetButton(data);
    }
  }

  public void SetQueueSlots(ServiceHoverQueueSlotData[] slotsData)
  {
    slotsManager.ClearScroll();
    for (int i = 0; i < slotsData.Length; i++)
    {
      slotsManager.AddView(slotsData[i]);
    }
    // Moved to last so the enlarge button sits after the newly added slots in the grid.
    enlargeButton.transform.SetAsLastSibling();
    SetGridConstraintCount(slotsData.Length);
  }

  public ServiceHoverQueuePanelSlotsManager GetSlotsManager()
  {
    return slotsManager;
  }

  private void SetGridConstraintCount(int queueCount)
  {
    // Counts the enlarge button as one cell and caps the result at 4: 2 slots give 3, and 5 slots
    // give 4.
    int targetConstraintCount = queueCount + 1 > 4 ? 4 : queueCount + 1;
    slotsGrid.constraintCount = targetConstraintCount;
  }
}

}
