/*
 * Animates a UI button's scale in response to pointer events and forwards clicks to a list of
 * serialized trigger events. Each animation is a curve from a shared reference, played by one
 * coroutine at a time, that scales the target by one plus the curve value. Starting a new
 * animation stops the old one without running its end callback. Pointer down plays the press
 * curve; exit plays the back-to-idle curve, which then restarts the idle bounce and blink; click
 * runs the triggers and plays the click curve. The shared animationTime carries where one curve
 * ended into the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ScriptableObjectArchitecture;

/// <summary>
/// Attach to buttons for easier animations
/// Use trigger fields to assign click event -> UnityEvent
/// </summary>
public class CustomButton : MonoBehaviour, IPointerDownHandler, IPointerExitHandler,
    IPointerEnterHandler, IPointerClickHandler
{
    [Serializable]
    public class Entry
    {
        public EventTrigger.TriggerEvent onClick = new EventTrigger.TriggerEvent();
    }

    [SerializeField] private Transform target;
    public bool isBouncingIdle;
    public bool isBlinkingIdle;

    [SerializeField] private bool isInteractable = true;

    public ScriptUIAnimation blinkAnimation;

    [SerializeField] private AnimationCurveReference pointerDownAnimationCurve;
    [SerializeField] private AnimationCurveReference backToIdleAnimationCurve;
    [SerializeField] private AnimationCurveReference onClickAnimationCurve;
    [SerializeField] private AnimationCurveReference idleBouncingCurve;

    [SerializeField] private List<Entry> onClick;
    private Vector3 defaultScale = new Vector3(1, 1, 1);

    private Coroutine animationCoroutine;
    private Coroutine blinkingCoroutine;

    private bool pointerClicked;

    private bool pointerDown;

    private bool setInteractableOnDisable = true;

    private float animationTime;

    //=============================== Unity methods

    private void Awake()
    {
        // Falls back to this object's own transform; the scale it has here becomes the rest scale
        // that every animation multiplies.
        if (target == null) target = transform;
        defaultScale = target.localScale;
    }

    private void OnEnable()
    {
        // Re-enabling resets the scale and pointer flags, since a coroutine stopped by
        // deactivation can leave the target mid-animation.
        target.localScale = defaultScale;
        pointerClicked = false;
        pointerDown = false;
        StartBouncingIdleAnimation();
        StartBlinkAnimation();
    }

    private void OnDisable()
    {
        // Restores interactability to the last value given to SetInteractable, or to true if that
        // was never called.
        isInteractable = setInteractableOnDisable;
    }
    //=============================== Event Trigger

    public List<Entry> triggers
    {
        get
        {
            if (onClick == null) onClick = new List<Entry>();
            return onClick;
        }

        set { onClick = value; }
    }

    private void Execute(BaseEventData eventData)
    {
        // Invokes each entry's event in list order with the pointer data; entries with a null
        // event are skipped.
        for (var i = 0; i < triggers.Count; i++)
        {
            var ent = triggers[i];
            if (ent.onClick != null)
                ent.onClick.Invoke(eventData);
        }
    }

    //=============================== Public methods

    public void SetBouncing(bool isBouncing)
    {
        isBouncingIdle = isBouncing;
        // Turning bouncing off doesn't stop a running cycle. The cycle finishes, and its end
        // callback sees the cleared flag and stops looping.
        StartBouncingIdleAnimation();
    }

    public void SetBlinking(bool isBlinking)
    {
        if (isBlinking)
        {
            isBlinkingIdle = isBlinking;
            StartBlinkAnimation();
        }
        else
        {
            // Stop must run before the flag is cleared, because StopBlinkAnimation acts only while
            // isBlinkingIdle is true.
            StopBlinkAnimation();
            isBlinkingIdle = isBlinking;
        }
    }

    public void SetInteractable(bool isInteractable)
    {
        this.isInteractable = isInteractable;
        setInteractableOnDisable = isInteractable;
    }

    //=============================== Private methods

    private void StopAnimationCoroutine()
    {
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }
    }

    private void StartAnimationCoroutine(AnimationCurve curve, UnityAction onAnimationEnd)
    {
        // StartCoroutine can't run on an inactive object, and a non-interactable button plays no
        // scale animation at all.
        if (!gameObject.activeInHierarchy) return;
        if (!isInteractable) return;

        StopAnimationCoroutine();
        animationCoroutine = StartCoroutine(AnimationCoroutine(curve, onAnimationEnd));
    }


    private IEnumerator AnimationCoroutine(AnimationCurve curve, UnityAction onAnimationEnd)
    {
        // The duration is the time of the curve's last key; the loop runs from animationTime up to
        // it, advancing by frame time.
        float totalTime = curve.keys[curve.length - 1].time;

        float currentAnimationTime = animationTime;
        while (currentAnimationTime <= totalTime)
        {
            // For example, with a rest scale of 1 and a curve value of -0.1, the target is scaled
            // to 0.9.
            target.localScale = defaultScale * (1f + curve.Evaluate(currentAnimationTime));
            currentAnimationTime += Time.deltaTime;
            yield return null;
        }
        // Saved only when the loop completes. If the coroutine is stopped early, animationTime
        // keeps the value it was given before the coroutine started.
        animationTime = currentAnimationTime;

        target.localScale = new Vector3(defaultScale.x * (1f + curve.keys[curve.length - 1].value), defaultScale.y * (1f + curve.keys[curve.length - 1].value), 0);
        InvokeOnAnimationEnd(onAnimationEnd);
    }

    private void InvokeOnAnimationEnd(UnityAction onAnimationEnd)
    {
        if (onAnimationEnd != null) onAnimationEnd();
    }

    #region OnPointer

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // Clearing pointerClicked starts a fresh press cycle, so a later exit can return the
        // button to idle.
        pointerClicked = false;
        pointerDown = true;
        animationTime = 0;
        StartAnimationCoroutine(pointerDownAnimationCurve.Value, null);
        StopBlinkAnimation();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        pointerDown = false;
        if (pointerClicked) return;

        StartBackToIdleAnimation(null);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (pointerClicked) return;

        if (!pointerDown)
        {
            // Mirrors progress onto the press curve: with a last key at 0.2 and an animationTime
            // of 0.05, the press replays from 0.15.
            animationTime = pointerDownAnimationCurve.Value.keys[pointerDownAnimationCurve.Value.keys.Length - 1].time - animationTime;
            StartAnimationCoroutine(pointerDownAnimationCurve.Value, null);
            StopBlinkAnimation();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Marks the click so exit and enter leave the click animation alone; the click curve has
        // no end callback, so the idle bounce and blink restart only after a later press and exit,
        // or on re-enable.
        pointerClicked = true;
        pointerDown = false;
        if (isInteractable) Execute(eventData);
        StartAnimationCoroutine(onClickAnimationCurve.Value, null);
    }

    #endregion

    private void StartBackToIdleAnimation(UnityAction onEnd)
    {
        if (!pointerClicked)
        {
            // Turns elapsed press time into a start point on the back curve. A press that finished
            // at 0.2, with a last key at 0.2, gives 0, so the return plays from its beginning.
            animationTime = pointerDownAnimationCurve.Value.keys[pointerDownAnimationCurve.Value.keys.Length - 1].time - animationTime;
        }

        StartAnimationCoroutine(backToIdleAnimationCurve.Value, () =>
        {
            StartBouncingIdleAnimation();
            StartBlinkAnimation();
        });
    }

    private void StartBouncingIdleAnimation()
    {
        if (isBouncingIdle)
        {
            animationTime = 0;
            // Each cycle starts at time zero and its end callback starts the next, looping until
            // the flag is cleared or another animation replaces it.
            StartAnimationCoroutine(idleBouncingCurve.Value, () =>
            {
                StartBouncingIdleAnimation();
            });
        }
    }

    private void StartBlinkAnimation()
    {
        if (isBlinkingIdle && blinkAnimation != null)
        {
            blinkAnimation.gameObject.SetActive(true);
            blinkAnimation.StartAnimation(null);
        }
    }


    private void StopBlinkAnimation()
    {
        if (isBlinkingIdle && blinkAnimation != null)
        {
            blinkAnimation.StopAnimation();
            blinkAnimation.gameObject.SetActive(false);
        }
    }
}
