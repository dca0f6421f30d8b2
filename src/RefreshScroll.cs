/*
 * Resets a scroll view to configured normalized positions on request, hiding a canvas group while
 * it does so. The reset waits one frame before applying, and each axis can be skipped. By default
 * the vertical position goes to 1 and the horizontal to 0, which in a ScrollRect means the top and
 * left edges.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RefreshScroll : MonoBehaviour
{
    [SerializeField] ScrollRect scroll;
    [SerializeField] CanvasGroup toHide;
    [SerializeField] bool refreshVertical = true;
    [SerializeField] float defaultVerticalPosition = 1;
    [SerializeField] bool refreshHorizontal = true;
    [SerializeField] float defaultHorizontalPosition = 0;

    public void RefreshScrollPosition()
    {
        StartCoroutine(RefreshCoroutine());
    }

    IEnumerator RefreshCoroutine()
    {
        toHide.alpha = 0;
        // The positions are applied only after this one-frame wait, and the group stays
        // transparent until they are set.
        yield return null;
        if (refreshVertical == true)
        {
            scroll.verticalNormalizedPosition = defaultVerticalPosition;
        }
        if (refreshHorizontal == true)
        {
            scroll.horizontalNormalizedPosition = defaultHorizontalPosition;
        }
        toHide.alpha = 1;
    }
}
