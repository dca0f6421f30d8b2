using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of page dots: one dot per page, the current page's dot lit. Dots are made from dotPrefab
/// under the container as pages are added and hidden when there are fewer pages; with a single
/// page (or none) the whole row hides.
/// </summary>
public class PaginationIndicatorController : MonoBehaviour
{
    [SerializeField]
    private GameObject dotPrefab = null;

    [SerializeField]
    private Transform dotsContainer = null;

    [SerializeField]
    private Sprite currentPageSprite = null;

    [SerializeField]
    private Sprite otherPageSprite = null;

    [SerializeField]
    private Color currentPageColor = Color.white;

    [SerializeField]
    private Color otherPageColor = new Color(1f, 1f, 1f, 0.4f);

    private readonly List<GameObject> dots = new List<GameObject>();

    /// <summary>
    /// currentPageId counts from 0.
    /// </summary>
    public void SetPaginationIndicator(int currentPageId, int totalPagesCount)
    {
        Transform container = dotsContainer != null ? dotsContainer : transform;

        if (container != transform)
        {
            container.gameObject.SetActive(totalPagesCount > 1);
        }

        if (dotPrefab == null)
        {
            return;
        }

        dots.RemoveAll(dot => dot == null);
        while (dots.Count < totalPagesCount)
        {
            GameObject dot = Instantiate(dotPrefab, container);
            dot.transform.localScale = Vector3.one;
            dots.Add(dot);
        }

        for (int i = 0; i < dots.Count; i++)
        {
            bool used = i < totalPagesCount && totalPagesCount > 1;
            dots[i].SetActive(used);
            if (!used)
            {
                continue;
            }

            Image image = dots[i].GetComponent<Image>();
            if (image == null)
            {
                continue;
            }

            bool current = i == currentPageId;
            Sprite sprite = current ? currentPageSprite : otherPageSprite;
            if (sprite != null)
            {
                image.sprite = sprite;
            }
            image.color = current ? currentPageColor : otherPageColor;
        }
    }
}
