/*
 * Runs a UI panel's open and close transitions. Show and Close raise static events, then run a
 * scale coroutine and a CanvasGroup alpha coroutine side by side, each sampling an AnimationCurve
 * every frame until its last key's time. The scale coroutine sets the end state: it toggles the
 * GameObject's active flag, updates the shown flag and raises OnShowed or OnClosed. Opening and
 * closing each stop the other's scale coroutine, and each new alpha run replaces the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ScriptableObjectArchitecture;
using UnityEngine;

public class UIComponent : MonoBehaviour
{
    [SerializeField] private AnimationCurve _closingAnimationTempo;
    [SerializeField] private AnimationCurve _openingAnimationTempo;
    
    private Coroutine _uiClosingScaleAnimation;
    private Coroutine _uiOpeningScaleAnimation;
    private Coroutine alphaAnimation;

    [SerializeField]
    private CanvasGroup canvasGroup;

    [Tooltip("Set to true if this panel will be close by all other panels when show(not applied to HUD)")]
    public bool isCloseByAll;

    [Tooltip("Ignore hud state")]
    public bool ignoreHudState;

    [SerializeField]
    private AudioClipReference openingAudio;
    
    [Tooltip("Set to true if HUD should be visible under the panel")]
    public bool isHudActive = true;

    [Header("Remember about adding proper UiPanel to UIManager")]
    [Tooltip("Set proper panelType")]
    public UiPanel panelType;

    [SerializeField]
    private bool isUsingDefaultAnimationClosing = true;

    [Tooltip("Set to true if this panel should use curves defined below")]
    [SerializeField]
    private bool isUsingDefaultAnimationOpening = true;
    [Tooltip("HUDButtons to stay visible after opening popup closing all other popups")]
    [SerializeField]
    public List<HUDPanelButtons> visibleHudButtons = new List<HUDPanelButtons>();

    [Tooltip("Set to true if HUD should be visible under the panel")]
    public ScreenBackgroundManager.ScreenBackgroundType screenBackgroundType;

    [Tooltip("Set to true if this panel should close all visible panels(not applied to HUD)")]
    public bool shouldCloseAll;

    [SerializeField]
    private AnimationCurveReference uiClosingAlphaCurve;
    
    [SerializeField]
    private AnimationCurveReference uiOpeningAlphaCurve;

    /// <summary>
    /// Becomes true only when an opening scale animation runs to its end, and false as soon as
    /// Close is called, so it stays false during the opening transition.
    /// </summary>
    private bool isShowed = false;

    /// <summary>
    /// These static events are shared by every panel instance, so listeners tell panels apart by
    /// the UiPanel value passed in.
    /// </summary>
    public static event Action<UiPanel> OnShow;
    public static event Action<UiPanel> OnShowed;
    public static event Action<UiPanel> OnClose;
    public static event Action<UiPanel> OnClosed;

    public bool IsShoved => isShowed;

    /// <summary>
    /// Lets other code raise OnShowed for a panel without running the opening animation.
    /// </summary>
    public static void CallOnShowed(UiPanel panel)
    {
        if (OnShowed != null)
        {
            OnShowed(panel);
        }
    }

    public void Show(AnimationCurve openingCurve)
    {
        
        // The panel is activated first because Unity cannot start coroutines on an inactive
        // GameObject, and the scale, alpha and sound coroutines below all start here.
        gameObject.SetActive(true);
        
        if(OnShow != null)
        {
            OnShow(panelType);
        }

        ShowAnimation(openingCurve);
        
        // Alpha is reset to 0 so the fade starts from transparent. The target is the value of the
        // opening alpha curve's last key, so that curve needs at least one key.
        canvasGroup.alpha = 0;
        StartUIAlphaAnimation(uiOpeningAlphaCurve.Value.keys[uiOpeningAlphaCurve.Value.keys.Length - 1].value, uiOpeningAlphaCurve.Value);

        StartCoroutine(PlayOpeningSoundWalkAround());
    }

    public void Hide()
    {
        
    }

    public void Close(AnimationCurve closingCurve)
    {
        if(OnClose != null)
        {
            OnClose(panelType);
        }
        isShowed = false;
        
        CloseAnimation(closingCurve);
        
        StartUIAlphaAnimation(0, uiClosingAlphaCurve.Value);
    }
    
    private void CloseAnimation(AnimationCurve curve)
    {
        if (_uiOpeningScaleAnimation != null)
        {
            StopCoroutine(_uiOpeningScaleAnimation);
        }

        var usingCurve = curve;
        if (!isUsingDefaultAnimationClosing)
        {
            usingCurve = _closingAnimationTempo;
        }

        _uiClosingScaleAnimation = StartCoroutine(
            uiScaleAnimation(usingCurve, false));
        
        // Moving to the first sibling draws the closing panel beneath its siblings, while
        // ShowAnimation moves an opening panel to the last sibling, on top.
        gameObject.transform.SetAsFirstSibling();
    }

    private void ShowAnimation(AnimationCurve curve)
    {
        if (_uiClosingScaleAnimation != null)
        {
            StopCoroutine(_uiClosingScaleAnimation);
        }
        
        var usingCurve = curve;
        if (!isUsingDefaultAnimationOpening)
        {
            usingCurve = _openingAnimationTempo;
        }
    
        _uiOpeningScaleAnimation = StartCoroutine(
            uiScaleAnimation(usingCurve, true));
        
        gameObject.transform.SetAsLastSibling();
    }

    private IEnumerator uiScaleAnimation(AnimationCurve curve, bool endObjectState)
    {
        var currentTime = 0f;

        // Time advances by the frame delta, so the last sampled time usually falls short of the
        // final key, and the assignment after the loop sets the exact final scale.
        while (currentTime <= curve.keys[curve.length-1].time)
        {
            var curveValue = curve.Evaluate(currentTime);
            gameObject.transform.localScale = new Vector3(
                curveValue,
                curveValue,
                1);

            currentTime += Time.deltaTime;
            yield return null;
        }
        
        gameObject.transform.localScale = new Vector3(
            curve.keys[curve.length-1].value,
            curve.keys[curve.length-1].value,
            1);
        
        // For a closing run this deactivates the panel, which also stops any coroutine still
        // running on it.
        gameObject.SetActive(endObjectState);
        
        if (endObjectState)
        {
            if(OnShowed != null)
            {
                OnShowed(panelType);
            }
            isShowed = true;
        }
        else
        {
            if (OnClosed != null)
            {
                OnClosed(panelType);
            }
        }
    }
    
    private void StopUIAlphaAnimation()
    {
        if (alphaAnimation != null)
        {
            StopCoroutine(alphaAnimation);
        }
    }

    private void StartUIAlphaAnimation(float endValue, AnimationCurve curve)
    {
        StopUIAlphaAnimation();
        alphaAnimation = StartCoroutine(uiAlphaAnimation(endValue, curve));
    }

    private IEnumerator uiAlphaAnimation(float endValue, AnimationCurve curve)
    {
        var currentTime = 0f;
        var startValue = canvasGroup.alpha;

        var deltaValue = endValue - startValue;

        // The change is divided by the larger of the first and last key values, so a curve that
        // ends at its peak lands exactly on endValue. For example, going from alpha 0 to 0.5 with
        // keys 0 and 2, the delta of 0.5 becomes 0.25, and the final value is 0.25 × 2 = 0.5. A
        // peak of 0 leaves the delta unscaled.
        var maxValue = Mathf.Max(curve.keys[0].value, curve.keys[curve.keys.Length - 1].value);

        if (maxValue != 0)
        {
            deltaValue /= maxValue;
        }
        
        while (currentTime <= curve.keys[curve.length-1].time)
        {
            canvasGroup.alpha = startValue + deltaValue * curve.Evaluate(currentTime);

            currentTime += Time.deltaTime;
            yield return null;
        }
        
        canvasGroup.alpha = startValue + deltaValue * curve.keys[curve.length-1].value;
    }

    public void PlayOpeningSound()
    {
        UISoundManager.PlaySound(openingAudio.Value);
    }

    /// <summary>
    /// The sound plays as soon as StartCoroutine is called, since code before the first yield runs
    /// at once. The coroutine then ends on the next frame.
    /// </summary>
    private IEnumerator PlayOpeningSoundWalkAround()
    {
        PlayOpeningSound();
        yield return null;
    }
}
