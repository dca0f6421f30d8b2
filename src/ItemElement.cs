/*
 * Size and row span that HorizontalCustomLayoutGroup reads to place an element.
 */
using UnityEngine;

public class ItemElement : MonoBehaviour
{
    public int targetWidth;
    public int targetHeight;
    public int verticalCellsNumber;
}
