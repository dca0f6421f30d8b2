/*
 * Item bound to a building tag: after Init or LoadFromString sets the base Tag, it looks up that
 * tag's ShopRoomInfo and shows its shop image, falling back to the generic icon when the lookup
 * gave null.
 */
using UnityEngine;

namespace Hospital.Story.Actions.Items
{
	public class StoryActionItemBuildingTag : StoryActionItem
	{
		private ShopRoomInfo info;

		public StoryActionItemBuildingTag()
		{
			ItemType = StoryActionItemType.BUILDING_TAG;
		}

		public override bool Init(StoryDataModel.ItemData data)
		{
			if (base.Init(data))
			{
				info = HospitalAreasMapController.Map.drawerDatabase.GetObjectInfoWithTag(Tag);
				return true;
			}
			return false;
		}

		public override bool LoadFromString(string saveString)
		{
			if (base.LoadFromString(saveString))
				{
				info = HospitalAreasMapController.Map.drawerDatabase.GetObjectInfoWithTag(Tag);
				return true;
			}
			return false;
		}

		public override Sprite GetSprite()
		{
			if (info != null)
			{
				return info.ShopImage;
			}
			return base.GetSprite();
		}
	}
}
