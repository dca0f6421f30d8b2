/*
 * Resource item that turns its code into a MedicineRef, used for matching and for its sprite, and
 * accepts "ANY_ITEM" as a wildcard that leaves Item null.
 */
using UnityEngine;
using System;

namespace Hospital.Story.Actions.Items
{
    public class StoryActionItemResourceItem : StoryActionItem
    {
        public StoryActionItemResourceItem()
        {
            ItemType = StoryActionItemType.RESOURCE_ITEM_CODE;
        }

        public MedicineRef Item
        {
            get;
            private set;
        }

        public override bool Init(StoryDataModel.ItemData data)
        {
			if (base.Init(data)  &&  !string.IsNullOrEmpty(data.code))
			{
				if (string.Equals(data.code, "ANY_ITEM"))
				{
					// The wildcard succeeds without parsing, so Item stays null and GetSprite
					// falls back to the generic icon.
					return true;
				}

				Item = MedicineRef.Parse(data.code);
				if (Item != null)
				{
					return true;
				}
			}
			return false;
        }

        public override bool LoadFromString(string saveString)
        {
            if (base.LoadFromString(saveString))
            {
				if (!string.Equals(Tag, "ANY_ITEM"))
				{
                	Item = MedicineRef.Parse(Tag);
				}
                // Unlike Init, loading succeeds even when MedicineRef.Parse returns null.
                return true;
            }
            return false;
        }

        public override Sprite GetSprite()
        {
			if (Item != null)
			{
				return ResourcesHolder.Get().GetSpriteForCure(Item);
			}
			return base.GetSprite();
        }
    }
}
