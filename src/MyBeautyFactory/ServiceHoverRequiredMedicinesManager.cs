/*
 * Binds AbstractScrollUIManager to required medicine data and UI; it adds no members.
 */
using UnityEngine;
using SimpleUI;
using MireTra;

namespace MyBeautyFactory {
public class ServiceHoverRequiredMedicinesManager : AbstractScrollUIManager<ServiceHoverRequiredMedicineData, ServiceHoverRequiredMedicineUI>
{
}

}
