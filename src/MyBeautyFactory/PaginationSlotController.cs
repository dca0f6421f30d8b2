/*
 * Shows or hides the one indicator marking this pagination slot as the current page.
 */
using UnityEngine;

namespace MyBeautyFactory {

public class PaginationSlotController : MonoBehaviour
{
  [SerializeField] private GameObject activePageIndicator;

  public void SetActivePageIndicatorActive(bool setActive)
  {
    activePageIndicator.SetActive(setActive);
  }
}

}
