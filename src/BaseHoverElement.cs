/*
 * Base for scroll-list items: pressing one plays a select sound, an indicator object is switched
 * on or off, and the item tracks whether it sits wholly inside its scroll rect horizontally.
 * Initialize stores the scroll rect and the item's RectTransform, then computes visibility, so it
 * must run before later visibility checks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ScriptableObjectArchitecture;

public abstract class BaseHoverElement : MonoBehaviour,
                                        IPointerDownHandler,
                                        IPointerUpHandler
{
    /// <summary>
    /// Set only by UpdateVisibilitytFlag; stays true when no scroll rect was given.
    /// </summary>
    public bool IsVisible { get; private set; }
    public bool HasBadgeVisible { get; protected set;}
    private float margin;
    protected RectTransform myRt;
    protected GameObject pref;
    protected ScrollRect scrollRect;

    [SerializeField] protected GameObject neededIndicator;
    [SerializeField] protected AudioClipReference selectSound;

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        UISoundManager.PlaySound(selectSound.Value);
    }

    public virtual void Initialize(GameObject prefab, ScrollRect scrollRect,
                                    bool isIndicatorON = false)
    {
        neededIndicator.SetActive(isIndicatorON);
        this.scrollRect = scrollRect;
        // UpdateVisibilitytFlag reads myRt whenever a scroll rect exists, so this must be set
        // first.
        myRt = gameObject.GetComponent<RectTransform>();
        UpdateVisibilitytFlag();
    }

    public void UpdateVisibilitytFlag()
    {
        if (scrollRect != null)
        {
            var p = scrollRect.GetComponent<RectTransform>();
            // Example: viewport at x=0, width 400, item width 100 gives min=-200 and max=200; an
            // item at x=0 spans -50 to 50 and counts as visible.
            float min = p.position.x - p.sizeDelta.x / 2;
            float max = p.position.x + p.sizeDelta.x / 2;

            float myLeftX = myRt.position.x - myRt.sizeDelta.x / 2;
            float myRightX = myRt.position.x + myRt.sizeDelta.x / 2;

            // The comparisons are strict, so an item whose edge lands exactly on a viewport edge
            // counts as hidden; only the x axis is checked.
            IsVisible = ((myLeftX > min) && (myRightX < max));
        }
        else
        {
            // With no scroll rect nothing clips the item, so it is treated as visible.
            IsVisible = true;
        }
    }

    public virtual void UpdateBadgeVisibility()
    {
        // The base version only hides the indicator; HasBadgeVisible is left for subclasses to
        // set.
        neededIndicator.SetActive(false);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
    }
}
