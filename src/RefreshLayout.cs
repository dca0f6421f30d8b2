/*
 * Each time the object is enabled, this hides it and disables its layout group for one frame. It
 * then makes it visible again and re-enables the layout in the same step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RefreshLayout : MonoBehaviour
{
    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] LayoutGroup layout;

    private void OnEnable()
    {
        StartCoroutine(RefreshCoroutine());
    }

    IEnumerator RefreshCoroutine()
    {
        canvasGroup.alpha = 0;
        layout.enabled = false;
        yield return null;
        canvasGroup.alpha = 1;
        layout.enabled = true;
    }
}
