/*
 * Lays out ItemElement objects in a strip that grows to the right, keeping one x cursor per row in
 * column. GetAction picks the row for each new element, and AddSingle places the element, advances
 * the cursors of every row it spans and widens the content RectTransform to the rightmost edge.
 * Row indices index column, which has two entries; rowsNumber only sets the cell height.
 */
using System.Collections.Generic;
using UnityEngine;


public class HorizontalCustomLayoutGroup : MonoBehaviour
{
	private enum Result
	{
		NormalizeToFirst,
		InsertOnTop,
		InsertInTheMiddle,
		NoAction
	}

	[SerializeField] private Transform content;
    [SerializeField] private int contentHight;
    [SerializeField] private int margin;
    [SerializeField] private int rowsNumber;
    private int[] column = new int[2];
    /// <summary>
    /// Right edge of the rightmost element placed since the last clear.
    /// </summary>
    private int contentWidth;
    public void AddElements(List<GameObject> elements)
    {
        foreach (var element in elements)
        {
            AddElement(element);
        }
    }
    /// <summary>
    /// Resets the x cursors and the content width; children already placed stay under content.
    /// </summary>
    public void ClearContent()
    {
        for (int i = 0; i < column.Length; i++)
        {
            column[i] = 0;
        }
        contentWidth = 0;
    }
    public void AddElement(GameObject element)
    {
        // Objects without ItemElement are skipped and never reparented; NoAction matches no case,
        // so nothing is placed.
        var itemElement = element.GetComponent<ItemElement>();
        if (itemElement == null)
        {
            return;
        }

        var action = GetAction(itemElement);
        switch (action)
        {
            case Result.InsertInTheMiddle:
                AddSingle(GetBreakIndex(), itemElement, element);
                break;
            case Result.InsertOnTop:
                AddSingle(0, itemElement, element);
                break;
            case Result.NormalizeToFirst:
                var firstX = GetFirstX();
                for (int i = 0; i < column.Length; i++)
                {
                    column[i] = firstX;
                }
                AddSingle(0, itemElement, element);
                break;
        }
    }

    /// <summary>
    /// Example with margin 10 and cursors [0,0]: a one-row item 100 wide finds every row level and
    /// goes on top, giving [110,0]. A one-row item 80 wide finds break index 1 and fits because 1 +
    /// 1 is not above 2, so it goes on row 1, giving [110,90]. A two-row item 50 wide would overrun
    /// because 1 + 2 &gt; 2, so both cursors are set to 110 and it goes on row 0, giving [170,170].
    /// </summary>
    private Result GetAction(ItemElement itemElement)
    {
        if (column == null || column.Length == 0)
        {
            return Result.NoAction;
        }

        var columnQuantity = column.Length;

        var firstX = GetFirstX();
        if (firstX == -1)
        {
            return Result.InsertOnTop;
        }

        var index = GetBreakIndex();
        if (index == -1)
        {
            return Result.InsertOnTop;
        }

        return index + itemElement.verticalCellsNumber > columnQuantity ? Result.NormalizeToFirst : Result.InsertInTheMiddle;
    }

    /// <summary>
    /// First row whose cursor differs from row 0, or -1 when every row is level.
    /// </summary>
    private int GetBreakIndex()
    {
        var firstX = GetFirstX();
        for (int i = 0; i < column.Length; i++)
        {
            if (column[i] != firstX)
            {
                return i;
            }
        }

        return -1;
    }

    private void AddSingle(int index, ItemElement itemElement, GameObject element)
    {
        var columnQuantity = column.Length;

        var xPosition = column[index];
        var yPosition = GetY(index);
        var newXPosition = column[index] + itemElement.targetWidth + margin;
        // Rows past the last cursor are skipped, so a span taller than the row count is clipped.
        for (int i = index; i < index+itemElement.verticalCellsNumber; i++)
        {
            if (i < columnQuantity)
                column[i] = newXPosition;
        }

        element.transform.SetParent(content);
        var rectTransform = element.GetComponent<RectTransform>();
        // Half the target size is added so the anchored point is the element's middle; y is
        // negated so rows run downward from the top.
        rectTransform.anchoredPosition = new Vector2(xPosition + itemElement.targetWidth / 2, -yPosition - itemElement.targetHeight / 2);

        // Content width grows to the rightmost edge of the placed elements.
        contentWidth = Mathf.Max(contentWidth, xPosition + itemElement.targetWidth);
        content.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(contentWidth, contentHight);
    }

    public int GetCellHeight()
    {
        // The height minus the gaps between rows is shared evenly with integer division: height
        // 400, 2 rows and margin 20 give (400 - 20) / 2 = 190. rowsNumber must not be zero.
        return (contentHight - (rowsNumber - 1) * margin) / rowsNumber;
    }

    public int GetY(int index)
    {
        // With those numbers, row 1 starts 20 + 190 = 210 from the top.
        return index * margin + index * GetCellHeight();
    }

    public int GetFirstX()
    {
        if (column == null)
        {
            return -1;
        }
        var columnQuantity = column.Length;

        if (columnQuantity == 0)
        {
            return -1;
        }

        return (column[0]);
    }
}
