/*
 * Currency item whose sprite is chosen from Tag on first request and then cached: the diamond
 * sprite for "diamond_sprite", and the coin sprite for any other tag, including null.
 */
using UnityEngine;

namespace Hospital.Story.Actions.Items
{
	public class StoryActionItemCurrency : StoryActionItem
	{
		private Sprite currencySprite = null;

		public StoryActionItemCurrency()
		{
			ItemType = StoryActionItemType.CURRENCY_SOURCE;
		}

		public override Sprite GetSprite()
		{
			if (currencySprite == null)
			{
				if (string.Equals(Tag, "diamond_sprite"))
				{
					currencySprite = ResourcesHolder.Get().diamondSprite;
				}
				else
				{
					currencySprite = ResourcesHolder.Get().coinSprite;
				}
			}
			return currencySprite;
		}
	}
}
