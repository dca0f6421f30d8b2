/*
 * Drives one slider that several logical bars can share, each identified by an ID that SetBar
 * hands out. A per-ID record of the last value lets the slider jump back to a bar's own previous
 * value when another bar was shown last. The bar then moves to the new value either instantly or
 * through a curve-driven coroutine, which is deferred to OnEnable while the object is inactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class ProgressBarUI : MonoBehaviour
{
    [SerializeField] private Slider slider;
    [SerializeField] private TextMeshProUGUI barLabel;
    [SerializeField] private AnimationCurve fillAnimationCurve;
    [SerializeField] private float fillDuration = 0.75f;
    [SerializeField] private bool withAnimation;

    /// <summary>
    /// Static, so listeners hear completions from every instance. It is raised only when a fill
    /// animation ends while the current type is xp, and it passes the target value.
    /// </summary>
    public static event Action<int> FillAnimationCompleted;

    private Coroutine fillAnimationCoroutine;
    private progressBarType type;

    public enum progressBarType
    {
        amount, time, shortTime, xp, custom
    }

    private Dictionary<int, int> lastValueForObject;
    private int lastUpdatedID;
    private int lastUnUsedID = 1; // 0 is a special value

    /// <summary>
    /// A fill requested while the object was inactive; OnEnable runs it once with valueToUpdate.
    /// </summary>
    private UnityEngine.Events.UnityAction<int> actionOnEnable;
    private int valueToUpdate;

    private void OnEnable()
    {
        if(actionOnEnable != null)
        {
            actionOnEnable(valueToUpdate);
            actionOnEnable = null;
        }
    }

    private void OnDisable()
    {
        actionOnEnable = null;
    }

    public void SetBarActive(bool setActive)
    {
        gameObject.SetActive(setActive);
    }

    /// <summary>
    /// Returns the ID to pass on later calls for the same bar; 0 gets a fresh ID. For example, if
    /// bar 1 was set to 30, then bar 2 to 50, then bar 1 to 40, the slider first jumps to 30 and
    /// then fills to 40. The xp type skips that jump.
    /// </summary>
    public int SetBar(int currentValue, int maxValue, progressBarType type = progressBarType.amount, int progresID = 0, bool onInit = false)
    {
        int id = progresID;

        // An ID of 0 asks for a new, unused ID
        if (progresID == 0)
            id = GetLastUnUsedID();

        int lastValue = GetLastValueForID(id, currentValue);

        // If different bar is being updated other than the last time
        if (lastUpdatedID != id && type!=progressBarType.xp)
        {
            // set the last value for the new bar
            SetBarFill(lastValue, maxValue);
        }

        lastUpdatedID = id;

        if (withAnimation && !onInit)
            StartFillAnimation(currentValue, maxValue);
        else
            SetBarFill(currentValue, maxValue);

        // The coroutine reads this when it finishes, so the latest call's type decides whether the
        // completion event fires.
        this.type = type;
        SetBarLabel(currentValue, maxValue, type);
        return id;
    }

    // For each progressBar there is a value that tells last value
    // used to animate the progress if a different bar was updated last
    #region LastValue - ID Set Logic
    int GetLastUnUsedID()
    {
        // Post-increment, so IDs start at 1 and never repeat within this instance.
        return lastUnUsedID++;
    }

    /// <summary>
    /// Stores value as the new record and returns the previous one, or value itself for an ID seen
    /// for the first time.
    /// </summary>
    int GetLastValueForID(int ID, int value)
    {
        if(lastValueForObject == null)
            lastValueForObject = new Dictionary<int, int>();

        if (lastValueForObject.ContainsKey(ID))
        {
            int last = lastValueForObject[ID];
            lastValueForObject[ID] = value;
            return last;
        }
        else
        {
            lastValueForObject.Add(ID, value);
            return value;
        }
    }
    #endregion LastValue - ID Set Logic

    private void SetBarFill(int currentValue, int maxValue)
    {
        // Max is set first so the value is clamped against the new range, not the old one.
        slider.maxValue = (float)maxValue;
        slider.value = (float) currentValue;
    }

    private void SetBarLabel(int currentValue, int maxValue, progressBarType type = progressBarType.amount)
    {
        switch (type)
        {
            case progressBarType.amount:
                SetAmountBarLabel(currentValue, maxValue);
                break;

            case progressBarType.time:
                SetTimeBarLabel(currentValue, maxValue);
                break;

            case progressBarType.shortTime:
                SetShortTimeBarLabel(currentValue, maxValue);
                break;

            case progressBarType.custom:
                break;

            default:
                break;
        }
    }

    public void SetMaxValue(int value)
    {
        slider.maxValue = (float)value;
    }

    private void SetAmountBarLabel(int currentValue, int maxValue)
    {
        if (barLabel != null)
        {
            barLabel.text = currentValue + "/" + maxValue;
        }
    }

    private void SetTimeBarLabel(int currentValue, int maxValue)
    {
        if (barLabel != null)
        {
            // Shows remaining time clamped at zero: max 120 and current 150 give -30, which is
            // displayed as 0.
            int timeLeft = maxValue - currentValue;
            barLabel.text =  SimpleUI.TimeHelper.GetFormattedShortTime(timeLeft > 0 ? timeLeft : 0);
        }
    }

    private void SetShortTimeBarLabel(int currentValue, int maxValue)
    {
        if (barLabel != null)
        {
            int timeLeft = maxValue - currentValue;
            barLabel.text = SimpleUI.TimeHelper.GetFormattedShortTime(timeLeft > 0 ? timeLeft : 0);
        }
    }

    private void StartFillAnimation(int currentValue, int maxValue)
    {
        slider.maxValue = maxValue;
        // SetBar has already stored currentValue for this ID, so this returns currentValue: a
        // decrease snaps straight to the new value instead of animating down.
        if(slider.value > currentValue)
            slider.value = GetLastValueForID(lastUpdatedID, currentValue);
        
        if (fillAnimationCoroutine != null)
            StopCoroutine(fillAnimationCoroutine);

        // Unity cannot start a coroutine on an inactive object, so the fill waits for OnEnable.
        if (gameObject.activeInHierarchy)
            StartAnimCoroutine(currentValue);
        else
        {
            valueToUpdate = currentValue;
            actionOnEnable = StartAnimCoroutine;
        }
    }

    void StartAnimCoroutine(int currentValue)
    {
        fillAnimationCoroutine = StartCoroutine(FillCoroutine(currentValue));
    }

    private System.Collections.IEnumerator FillCoroutine(int currentValue)
    {
        float startValue = slider.value;
        float valueToUpdateTo = currentValue;
        float time = 0f;

        while (time < fillDuration)
        {
            float value = fillAnimationCurve.Evaluate(time / fillDuration);
            // With a linear curve, start 20 and target 60 give 40 halfway through.
            slider.value = startValue + value * (valueToUpdateTo - startValue);

            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The loop ends before the curve reaches time 1, so the exact target is set here.
        slider.value = currentValue;

        if (type == progressBarType.xp && FillAnimationCompleted != null)
            FillAnimationCompleted(currentValue);

    }
}
