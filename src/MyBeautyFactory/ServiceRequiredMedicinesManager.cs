/*
 * Scroll list of required-medicine rows; all behaviour comes from the SmartUI base class.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class ServiceRequiredMedicinesManager : AbstractScrollUIManager<ServiceRequiredMedicineData, ServiceRequiredMedicineUI>
    {
       
    }
}
