/*
 * Scrolls a shop items scroll view when it is enabled. It either roughly centres on the first item
 * still locked at the player's current level, or jumps to fixed normalized start values.
 * SetScrollPosition moves to an item found by its building tag. Starting a new scroll coroutine
 * stops the previous one. Positions are horizontal normalized values, from 0 at the left to 1 at
 * the right.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;
using System.Collections.Generic;

[RequireComponent(typeof(ShopItemsScrollPanelManager))]
public class ScrollPositionSetter : MonoBehaviour
{
    private Coroutine coroutine;

    [SerializeField]
    private ScrollRect scroll;
    private ShopItemsScrollPanelManager scrollPanel;

    [Header("Options")]

    [SerializeField] private bool centerOnObjectLvl = true;

    [SerializeField] private float easingSpeed = 1.8f;

    [SerializeField] private Vector2 startScrollValue = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// Half of this value is subtracted from the target index so the target item lands near the
    /// middle of the visible row.
    /// </summary>
    [SerializeField] private float visibleItemsAtOnceInScroll = 4.25f;

    private void Awake()
    {
        scrollPanel = GetComponent<ShopItemsScrollPanelManager>();
    }

    private void OnEnable()
    {
        if (centerOnObjectLvl)
        {
            CenterOnCurrentLevelObject();
        }
        else
        {
            SetStartScrollPosition();
        }
    }

    public void KillCorutine()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    public void SetStartScrollPosition()
    {
        // Rebuilds the layout first so the content size is current; a normalized position set
        // against stale sizes would land in the wrong place.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());

        if (scroll.horizontal)
        {
            scroll.horizontalNormalizedPosition = startScrollValue.x;
        }

        if (scroll.vertical)
        {
            scroll.verticalNormalizedPosition = startScrollValue.y;
        }
    }

    public void CenterOnCurrentLevelObject()
    {
        if (scrollPanel != null && scrollPanel.views != null)
        {
            var count = scrollPanel.views.Count;

            var node = scrollPanel.views.First;

            var i = 0;
            // Counts items from the start until the first one whose unlock level is above the
            // player's level; if none is locked, i ends at count.
            while (node != null && node.Value.data.unlockLevel <= GameState.Get().actualLevel)
            {
                node = node.Next;
                i++;
            }

            KillCorutine();
            // Example: count 11, i 6 and the default 4.25 visible items give (6 - 2.125) / 10 =
            // 0.3875.
            coroutine = StartCoroutine(ScrollCorutine(Mathf.Clamp01((i - visibleItemsAtOnceInScroll / 2) / (count - 1))));
        }
    }

    public void SetScrollPosition(string objectTag)
    {
        if (scrollPanel == null || scrollPanel.views == null)
        {
            return;
        }
        float count = scrollPanel.views.Count;

        var node = scrollPanel.views.First;

        var i = 0;
        while (node != null && node.Value.data.buildingTag != objectTag)
        {
            node = node.Next;
            i++;
        }
     
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        // Example: with 11 items and the tag at index 7, this gives (7 - 2) / 10 = 0.5. With no
        // match, i equals the count, so 11 items give 0.9.
        coroutine = StartCoroutine(ScrollToCorutine(Mathf.Clamp01((i - 2) / (count - 1)), 0.4f));
    }

    public void print()
    {
        Debug.LogError(scroll.horizontalNormalizedPosition);
    }

    IEnumerator ScrollCorutine(float position)
    {
        while (Mathf.Abs(scroll.horizontalNormalizedPosition - position) > 0.005f)
        {
            // Moves a fixed fraction of the remaining gap each frame, about 56% with the default
            // 1.8, until it is within 0.005 of the target.
            scroll.horizontalNormalizedPosition += (position - scroll.horizontalNormalizedPosition) / easingSpeed;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator ScrollToCorutine(float endPos, float duration)
    {
        float stratPos = scroll.horizontalNormalizedPosition;

        var time = 0f;

        while (time < duration)
        {
            // Linear in elapsed time over duration seconds; SetScrollPosition uses 0.4 seconds.
            float currentPos = Mathf.Lerp(stratPos, endPos, time / duration);

            scroll.horizontalNormalizedPosition = currentPos;

            time += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
    }
}
