using System.Collections;
using UnityEngine;

/// <summary>
/// A HUD element that can slide out of the way: HideObject fades it out while moving it by
/// hiddenOffset and then turns it off; ShowObject turns it on and brings it back to where it stood,
/// after an optional delay.
/// </summary>
public class ShowHideHUDObject : MonoBehaviour
{
    [SerializeField]
    private Vector2 hiddenOffset = Vector2.zero;

    [SerializeField]
    private float duration = 0.25f;

    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Vector2 shownPosition;
    private bool initialized;
    private Coroutine moveCoroutine;

    public void ShowObject(float delay = 0f)
    {
        Initialize();
        gameObject.SetActive(true);
        StopMove();

        if (!gameObject.activeInHierarchy)
        {
            SetState(1f);
            return;
        }

        moveCoroutine = StartCoroutine(Move(1f, delay, false));
    }

    public void HideObject()
    {
        Initialize();
        StopMove();

        if (!gameObject.activeInHierarchy)
        {
            SetState(0f);
            gameObject.SetActive(false);
            return;
        }

        moveCoroutine = StartCoroutine(Move(0f, 0f, true));
    }

    private void Initialize()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;
        rectTransform = transform as RectTransform;
        if (rectTransform != null)
        {
            shownPosition = rectTransform.anchoredPosition;
        }
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    private void StopMove()
    {
        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
            moveCoroutine = null;
        }
    }

    /// <summary>
    /// Shown amount: 1 is in place and opaque, 0 is moved by hiddenOffset and transparent.
    /// </summary>
    private float GetState()
    {
        return canvasGroup.alpha;
    }

    private void SetState(float shown)
    {
        canvasGroup.alpha = shown;
        canvasGroup.interactable = shown >= 1f;
        canvasGroup.blocksRaycasts = shown >= 1f;
        if (rectTransform != null)
        {
            rectTransform.anchoredPosition = shownPosition + hiddenOffset * (1f - shown);
        }
    }

    private IEnumerator Move(float target, float delay, bool deactivateAtEnd)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        float start = GetState();
        float time = 0f;
        while (time < duration)
        {
            SetState(Mathf.Lerp(start, target, time / duration));
            time += Time.deltaTime;
            yield return null;
        }

        SetState(target);
        moveCoroutine = null;

        if (deactivateAtEnd)
        {
            gameObject.SetActive(false);
        }
    }
}
