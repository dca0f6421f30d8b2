/*
 * Turns scrolling on in one direction only when the item count reaches minScrollItems; fewer items
 * leave it locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollLock : MonoBehaviour
{
	[SerializeField]
	private int minScrollItems;

	[SerializeField]
	private ScrollRect scroll;

	public void CheckIfCanScrollHorizontal(int itemsCount)
	{
		scroll.horizontal = itemsCount >= minScrollItems;
	}

	public void CheckIfCanScrollVertical(int itemsCount)
	{
		scroll.vertical = itemsCount >= minScrollItems;
	}
}
