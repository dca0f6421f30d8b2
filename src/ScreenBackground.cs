/*
 * Background overlay that registers itself with ScreenBackgroundManager. On each refresh, it
 * either shows itself just beneath the newest request of its own type or fades out when no request
 * of that type remains.
 */
using UnityEngine;

public class ScreenBackground : MonoBehaviour
{
    [SerializeField] ScreenBackgroundManager.ScreenBackgroundType screenBackgroundType;
    [SerializeField] AlphaAnimation alphaAnimation;
    [SerializeField] bool forceFirstSibling;

    public void AddToScreenBackgrounds()
    {
        ScreenBackgroundManager.AddToScreenBackgrounds(this);
    }
    public void RemoveFromScreenBackgrounds()
    {
        ScreenBackgroundManager.RemoveFromScreenBackgrounds(this);
    }

    void ShowScreenBackground(Transform target)
    {
        gameObject.SetActive(true);
        alphaAnimation.ShowOpeningAlphaAnimation();
        if (forceFirstSibling)
        {
            transform.SetAsFirstSibling();
        }
        else if(transform != null && target != null)
        { 
            transform.parent = target.parent;
            // Places this background directly before the target. For example, with the target at 2
            // and this at 5, index 2 pushes the target to 3. With this at 1 and the target at 4,
            // index 3 is correct because removing this first shifts the target down to 3.
            transform.SetSiblingIndex(target.GetSiblingIndex() - (transform.GetSiblingIndex() > target.GetSiblingIndex() ? 0 : 1));
        }
    }
    void HideScreenBackground()
    {
        // Skipped when already inactive, so an inactive background does not replay its closing
        // animation.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        alphaAnimation.ShowClosingAlphaAnimation(() => gameObject.SetActive(false));
    }

    public void RefreshScreenBackground(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Transform, ScreenBackgroundManager.ScreenBackgroundType>> screenBackgroundsOrder)
    {
        // FindLast picks the most recently added request of this type, so the newest panel decides
        // where the background sits.
        var topScreenBackground = screenBackgroundsOrder.FindLast(x => x.Value == screenBackgroundType);
        // A default pair (null Transform, type none) means FindLast found no match.
        if (topScreenBackground.Equals(default(System.Collections.Generic.KeyValuePair<Transform, ScreenBackgroundManager.ScreenBackgroundType>)))
        {
            HideScreenBackground();
        }
        else
        {
            ShowScreenBackground(topScreenBackground.Key);
        }
    }
}
