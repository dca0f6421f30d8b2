/*
 * Fills a customer info panel. It sets a plain or premium name (the premium text is copied into
 * two shadow labels), coin and exp rewards, a 2- or 3-star row, required products and enhancements
 * split into two rows of two, buttons, and one of two serialized layout presets. It also runs a
 * countdown: SetTimerCoroutine starts a per-second text update and a delayed urgent indicator, and
 * stores the same start as runTimerOnEnable so OnEnable restarts both when the panel becomes
 * active again. StopTimerCoroutines stops both and drops that stored restart.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using SimpleUI;
using System.Collections.Generic;
using MireTra;

namespace MyBeautyFactory {

public class ServiceHoverCustomerInfoPanelUI : MonoBehaviour
{
  [SerializeField] private GameObject timerObject;
  [SerializeField] private GameObject requiredProducts;
  [SerializeField] private GameObject productsSeparator;
  [SerializeField] private List<CustomerStarController> doubleStars;
  [SerializeField] private List<CustomerStarController> tripleStars;
  [SerializeField] private TextMeshProUGUI basicCustomerName;
  [SerializeField] private TextMeshProUGUI premiumCustomerName;
  [SerializeField] private TextMeshProUGUI premiumCustomerNameShadow0;
  [SerializeField] private TextMeshProUGUI premiumCustomerNameShadow1;
  [SerializeField] private TextMeshProUGUI coinsReward;
  [SerializeField] private TextMeshProUGUI expReward;
  [SerializeField] private TextMeshProUGUI timerText;
  [SerializeField] private ButtonUI infoButton;
  [SerializeField] private ButtonUI giftButton;
  [SerializeField] private ServiceHoverRequiredMedicinesManager productsRow0Manager;
  [SerializeField] private ServiceHoverRequiredMedicinesManager productsRow1Manager;
  [SerializeField] private ServiceHoverRequiredMedicinesManager enchancementsRow0Manager;
  [SerializeField] private ServiceHoverRequiredMedicinesManager enchancementsRow1Manager;
  [SerializeField] private VerticalLayoutGroup panelLayout;
  [SerializeField] private Image panelBg;
  [SerializeField] private Animator timerAnimator;
  /// <summary>
  /// SetBasicPanelLayout and SetPremiumPanelLayout pick one of these two presets; each supplies a
  /// background sprite, a local y position and the layout padding.
  /// </summary>
  [SerializeField] private LayoutData premiumLayoutData = new LayoutData();
  [SerializeField] private LayoutData basicLayoutData = new LayoutData();
  /// <summary>
  /// Set by SetTimerCoroutine and cleared only by StopTimerCoroutines; while it is set, every
  /// OnEnable restarts both timer coroutines.
  /// </summary>
  private UnityAction runTimerOnEnable;
  private Coroutine timerCoroutine;
  private Coroutine timerIndicatorCoroutine;
  /// <summary>
  /// TimerIndicatorCoroutine fires this Animator trigger once the discard-soon point is reached.
  /// </summary>
  [SerializeField] private string urgentTrigger = "urgent";

  [Serializable]
  private struct LayoutData
  {
    public Sprite bgSprite;
    public float verticalPosition;
    public int topPadding;
    public int bottomPadding;
  }

  private void OnEnable()
  {
    // Coroutines cannot be started on an inactive object, so a timer requested while the panel was
    // hidden starts here instead.
    runTimerOnEnable?.Invoke();
  }

  public void SetGiftButtonActive(bool setActive)
  {
    giftButton.gameObject.SetActive(setActive);
  }

  public void SetGiftButton(UnityAction onClick)
  {
    giftButton.SetButton(onClick, null, null, null, true, false);
  }

  public void SetTimerObjectActive(bool setActive)
  {
    timerObject.SetActive(setActive);
  }

  public void SetBasicCustomerNameActive(bool setActive)
  {
    basicCustomerName.gameObject.SetActive(setActive);
  }

  public void SetBasicCustomerName(string customerNameText)
  {
    basicCustomerName.text = customerNameText;
  }

  public void SetPremiumCustomerNameActive(bool setActive)
  {
    premiumCustomerName.gameObject.SetActive(setActive);
    premiumCustomerNameShadow0.gameObject.SetActive(setActive);
    premiumCustomerNameShadow1.gameObject.SetActive(setActive);
  }

  public void SetPremiumCustomerName(string customerNameText)
  {
    premiumCustomerName.text = customerNameText;
    premiumCustomerNameShadow0.text = customerNameText;
    premiumCustomerNameShadow1.text = customerNameText;
  }

  public void SetCoinsRewardActive(bool setActive)
  {
    coinsReward.gameObject.SetActive(setActive);
  }

  public void SetCoinsReward(int coinsAmount)
  {
    if (coinsReward == null)
    {
      return;
    }
    coinsReward.text = coinsAmount.ToString();
  }

  public void SetExpRewardActive(bool setActive)
  {
    expReward.gameObject.SetActive(setActive);
  }

  public void SetExpReward(int expAmount)
  {
    if (expReward == null)
    {
      return;
    }
    expReward.text = expAmount.ToString();
  }

  /// <summary>
  /// Hides every star slot in both lists first, so a total of 0, or any total other than 2 or 3,
  /// leaves no stars visible. For 2 or 3 it shows the matching list and lights the first
  /// starsFulfilled indicators; e.g. starsFulfilled 1 with total 3 lights tripleStars[0] and clears
  /// [1] and [2]. starsFulfilled must not exceed the list size.
  /// </summary>
  public void SetStars(int starsFulfilled, int totalStarsCount)
  {
    for (int i = 0; i < doubleStars.Count; ++i)
    {
      doubleStars[i].SetStarSlotActive(false);
    }
    for (int i = 0; i < tripleStars.Count; ++i)
    {
      tripleStars[i].SetStarSlotActive(false);
    }
    if (totalStarsCount == 0)
    {
      return;
    }

    if (totalStarsCount == 2)
    {
      for (int i = 0; i < doubleStars.Count; ++i)
      {
        doubleStars[i].SetStarSlotActive(true);
      }
      for (int i = 0; i < starsFulfilled; ++i)
      {
        doubleStars[i].SetActiveStarIndicatorActive(true);
      }
      for (int i = starsFulfilled; i < totalStarsCount; ++i)
      {
        doubleStars[i].SetActiveStarIndicatorActive(false);
      }
    }
    else if (totalStarsCount == 3)
    {
      for (int i = 0; i < tripleStars.Count; ++i)
      {
        tripleStars[i].SetStarSlotActive(true);
      }
      for (int i = 0; i < starsFulfilled; ++i)
      {
        tripleStars[i].SetActiveStarIndicatorActive(true);
      }
      for (int i = starsFulfilled; i < totalStarsCount; ++i)
      {
        tripleStars[i].SetActiveStarIndicatorActive(false);
      }
    }
  }

  public void SetRequiredProductsVisible(bool setActive)
  {
    requiredProducts.SetActive(setActive);
  }

  /// <summary>
  /// Rebuilds both rows from scratch. Entries 0-1 go to row 0, entries 2-3 to row 1, and anything
  /// past index 3 is dropped; e.g. three entries give row 0 two views and row 1 one view. A row
  /// left with no views is hidden. The array must be non-null because Length is read directly.
  /// </summary>
  public void SetRequiredProducts(ServiceHoverRequiredMedicineData[] requiredProductsData)
  {
    productsRow0Manager.ClearScroll();
    productsRow1Manager.ClearScroll();

    for (int i = 0; i < requiredProductsData.Length && i < 2; i++)
    {
      productsRow0Manager.AddView(requiredProductsData[i]);
    }
    for (int i = 2; i < requiredProductsData.Length && i < 4; i++)
    {
      productsRow1Manager.AddView(requiredProductsData[i]);
    }

    productsRow0Manager.gameObject.SetActive(productsRow0Manager.GetViewSize() > 0);
    productsRow1Manager.gameObject.SetActive(productsRow1Manager.GetViewSize() > 0);
  }

  public void SetEnchancementsActive(bool setActive)
  {
    productsSeparator.SetActive(setActive);
    enchancementsRow0Manager.gameObject.SetActive(setActive);
    enchancementsRow1Manager.gameObject.SetActive(setActive);
  }

  public void SetRequiredEnchancements(ServiceHoverRequiredMedicineData[] requiredEnchancements)
  {
    enchancementsRow0Manager.ClearScroll();
    enchancementsRow1Manager.ClearScroll();

    // Null or empty input returns after clearing both rows, without changing their active state.
    if (requiredEnchancements == null || requiredEnchancements.Length == 0)
    {
      return;
    }

    for (int i = 0; i < requiredEnchancements.Length && i < 2; i++)
    {
      enchancementsRow0Manager.AddView(requiredEnchancements[i]);
    }
    for (int i = 2; i < requiredEnchancements.Length && i < 4; i++)
    {
      enchancementsRow1Manager.AddView(requiredEnchancements[i]);
    }

    enchancementsRow0Manager.gameObject.SetActive(enchancementsRow0Manager.GetViewSize() > 0);
    enchancementsRow1Manager.gameObject.SetActive(enchancementsRow1Manager.GetViewSize() > 0);
  }

  public void SetTimer(int time)
  {
    // Expects whole seconds, which TimerCoroutine supplies by rounding up before the call.
    timerText.text = TimeHelper.GetFormattedShortTime(time);
  }

  public void SetInfoButtonActive(bool setActive)
  {
    infoButton.gameObject.SetActive(setActive);
  }

  public void SetInfoButton(UnityAction onClick)
  {
    infoButton.SetButton(onClick, null, null, null, true, false);
  }

  public void SetBasicPanelLayout()
  {
    SetPanelLayout(basicLayoutData.bgSprite, basicLayoutData.verticalPosition, basicLayoutData.topPadding, basicLayoutData.bottomPadding);
  }

  public void SetPremiumPanelLayout()
  {
    SetPanelLayout(premiumLayoutData.bgSprite, premiumLayoutData.verticalPosition, premiumLayoutData.topPadding, premiumLayoutData.bottomPadding);
  }

  private void SetPanelLayout(Sprite background, float verticalPosition, int topPadding, int bottomPadding)
  {
    panelBg.sprite = background;
    // Only the y coordinate changes; x and z keep their current values.
    transform.localPosition = new Vector3(transform.localPosition.x, verticalPosition, transform.localPosition.z);
    panelLayout.padding.top = topPadding;
    panelLayout.padding.bottom = bottomPadding;
  }

  public void SetTimerCoroutine(HospitalCharacterInfo characterInfo)
  {
    // This is the number of seconds until the discard-soon point. For example, 30 s left with a
    // soon time of 10 s shows the urgent indicator after 20 s; a zero or negative result shows it
    // at once.
    float delay = characterInfo.AutoDiscardTimeLeft - characterInfo.GetDiscardSoonTime();

    // Starting a coroutine needs an active hierarchy. If the panel is hidden, nothing runs until
    // OnEnable invokes the closure below.
    if (gameObject.activeInHierarchy)
    {
      StartTimerCoroutine(characterInfo);
      StartTimerIndicatorCoroutine(delay);
    }
    // The delay is recomputed at enable time instead of reusing the value above, so a panel shown
    // later waits only for the span that remains. The closure stays stored, so each later enable
    // restarts both coroutines.
    runTimerOnEnable = () =>
    {
      StartTimerCoroutine(characterInfo);
      StartTimerIndicatorCoroutine(characterInfo.AutoDiscardTimeLeft - characterInfo.GetDiscardSoonTime());
    };
  }

  private void StopTimerCoroutine()
  {
    if (timerCoroutine != null)
    {
      StopCoroutine(timerCoroutine);
      timerCoroutine = null;
    }
  }

  private void StartTimerCoroutine(HospitalCharacterInfo characterInfo)
  {
    // Stopping first keeps two counters from running at once when the timer is restarted, e.g. by
    // repeated OnEnable calls.
    StopTimerCoroutine();
    timerCoroutine = StartCoroutine(TimerCoroutine(characterInfo));
  }

  System.Collections.IEnumerator TimerCoroutine(HospitalCharacterInfo characterInfo)
  {
    // Refreshes once per second and rounds up, so 4.2 s reads as 5. A null info, or a time at or
    // below zero, ends the loop and shows 0.
    while (characterInfo != null && characterInfo.AutoDiscardTimeLeft > 0f)
    {
      SetTimer(Mathf.CeilToInt(characterInfo.AutoDiscardTimeLeft));
      yield return new WaitForSeconds(1f);
    }
    SetTimer(0);
  }

  private void StopTimerIndicatorCoroutine()
  {
    if (timerIndicatorCoroutine != null)
    {
      StopCoroutine(timerIndicatorCoroutine);
      timerIndicatorCoroutine = null;
    }
  }

  private void StartTimerIndicatorCoroutine(float delay)
  {
    StopTimerIndicatorCoroutine();
    timerIndicatorCoroutine = StartCoroutine(TimerIndicatorCoroutine(delay));
  }

  System.Collections.IEnumerator TimerIndicatorCoroutine(float delay)
  {
    if (delay > 0f)
    {
      yield return new WaitForSeconds(delay);
    }
    // Reveals the timer object even if ClearPanel hid it, then fires the urgent animation once.
    SetTimerObjectActive(true);
    timerAnimator.SetTrigger(urgentTrigger);
    yield return null;
  }

  public void StopTimerCoroutines()
  {
    // Clearing the closure first keeps a later OnEnable from restarting the timers.
    runTimerOnEnable = null;
    StopTimerCoroutine();
    StopTimerIndicatorCoroutine();
  }
}

}
