/*
 * Base class for customer info panel strategies: subclasses implement SetView, and ClearPanel
 * resets the parts they toggle.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using SimpleUI;

namespace MyBeautyFactory {
public abstract class ServiceHoverCustomerInfoPanelViewStrategy
{
  /// <summary>
  /// Hides the gift button, timer, names, rewards, info button and enhancements, and stops the
  /// timers; stars and required products are left untouched.
  /// </summary>
  public void ClearPanel(ServiceHoverCustomerInfoPanelUI panelUI)
  {
    panelUI.SetGiftButtonActive(false);
    panelUI.SetTimerObjectActive(false);
    panelUI.SetBasicCustomerNameActive(false);
    panelUI.SetPremiumCustomerNameActive(false);
    panelUI.SetCoinsRewardActive(false);
    panelUI.SetExpRewardActive(false);
    panelUI.SetInfoButtonActive(false);
    panelUI.SetEnchancementsActive(false);
    panelUI.StopTimerCoroutines();
  }

  public abstract void SetView(ServiceHoverCustomerInfoPanelData data, ServiceHoverCustomerInfoPanelUI panelUI);
}

}
