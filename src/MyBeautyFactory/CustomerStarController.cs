/*
 * Controls one star slot: the slot's own object decides whether it appears at all, and a separate
 * child object marks it as earned.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class CustomerStarController : MonoBehaviour
    {
        [SerializeField]
        private GameObject activeStarIndicator;

        public void SetStarSlotActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetActiveStarIndicatorActive(bool setActive)
        {
            activeStarIndicator.SetActive(setActive);
        }
    }
}
