/*
 * Specializes the generic scroll manager for available-customer slot data and slot views, and adds
 * no behavior of its own.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class AvailableCustomersScrollManager : AbstractScrollUIManager<AvailableCustomerSlotData, AvailableCustomerSlotUI>
    {

        public AvailableCustomersScrollManager() : base()
        {

        }
    }
}
