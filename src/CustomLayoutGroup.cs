/*
 * Base for layout components; subclasses must report a fixed element size and a target element
 * count along the fixed dimension.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CustomLayoutGroup : MonoBehaviour
{
    [SerializeField] private RectTransform content;
    private List<int[]> blocksList = new List<int[]>();

    protected abstract int GetFixedElementSize();
    protected abstract int GetTargetElementCountInFixedDimension();
}
