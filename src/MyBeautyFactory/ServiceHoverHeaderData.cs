/*
 * Plain data handed to the header view strategy. isMachineButtonActive defaults to true, while the
 * other flags and numbers default to false and zero.
 */
using UnityEngine.Events;
using UnityEngine;

namespace MyBeautyFactory {

public class ServiceHoverHeaderData
{
  public ServiceHoverHeaderViewStrategy viewStrategy;
  public string titleTerm;
  public UnityAction productionMachineButtonAction;
  public UnityAction previousServiceButtonAction;
  public UnityAction nextServiceButtonAction;
  public UnityAction tipsButtonAction;
  public StaffPortraitData staffData;
  public Sprite productionMachineIcon;
  public int currentPageId;
  public int totalPagesCount;
  public bool isBouncing;
  public bool isMachineButtonActive = true;
}

}
