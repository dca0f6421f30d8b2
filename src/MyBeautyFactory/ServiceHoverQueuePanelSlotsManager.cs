/*
 * Binds AbstractScrollUIManager to queue slot data and slot UI; it adds no members.
 */
using UnityEngine;
using SimpleUI;
using MireTra;

namespace MyBeautyFactory {
public class ServiceHoverQueuePanelSlotsManager : AbstractScrollUIManager<ServiceHoverQueueSlotData, ServiceHoverQueueSlotUI>
{
}

}
