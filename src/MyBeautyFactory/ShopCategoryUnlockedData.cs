/*
 * Mutable record for an unlocked shop category tile. It holds the label, icon, badge flag and
 * click action that the unlocked strategy reads, plus a ShopCategory value that the strategy
 * doesn't read.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
	public class ShopCategoryUnlockedData : IShopCategoryData
	{
		private Sprite categoryIcon;
		/// <summary>
		/// Starts empty rather than null, so an unset label shows as blank text.
		/// </summary>
		private string categoryLabel = string.Empty;
		private bool isBadgeActive;
		private UnityAction onClick;
		private ShopCategory shopCategory;

		public string CategoryLabel
		{
			get
			{
				return categoryLabel;
			}
			set
			{
				categoryLabel = value;
			}
		}

		public ShopCategory ShopCategory
		{
			get
			{
				return shopCategory;
			}
			set
			{
				shopCategory = value;
			}
		}

		public bool IsBadgeActive
		{
			get
			{
				return isBadgeActive;
			}
			set
			{
				isBadgeActive = value;
			}
		}

		public Sprite CategoryIcon
		{
			get
			{
				return categoryIcon;
			}
			set
			{
				categoryIcon = value;
			}
		}

		public UnityAction OnClick
		{
			get
			{
				return onClick;
			}
			set
			{
				onClick = value;
			}
		}
	}
}
