/*
 * Input for one slot. viewStrategy chooses how the slot renders, and the empty-slot strategy
 * checks animationTag for the remove-from-queue case.
 */
using UnityEngine;
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory {

public class ServiceHoverQueueSlotData
{
  public ServiceHoverQueueSlotViewStrategy viewStrategy;
  public ServiceCustomerPortraitData customerPortraitData;
  public Sprite facilityIconSprite;
  public UnityAction onPointerDown;
  public bool isBouncing;
  public bool loop;
  public ServiceHoverQueueSlotUI.SlotAnimationTag animationTag;
}

}
