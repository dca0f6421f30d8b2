/*
 * Help-request item that stores the code as Tag and also converts it into a HelpRequestType value.
 * Init fails when the code is empty or is not an exact, case-sensitive enum member name. Only Init
 * sets helpRequestType; the inherited LoadFromString restores Tag alone.
 */
using UnityEngine;
using System;

namespace Hospital.Story.Actions.Items
{
    public class StoryActionItemHelpRequestType : StoryActionItem
    {
        public StoryActionItemHelpRequestType()
        {
            ItemType = StoryActionItemType.HELP_REQUEST_TYPE;
        }

        public HelpRequestType helpRequestType
        {
            get;
            private set;
        }

        public override bool Init(StoryDataModel.ItemData data)
        {
            if (base.Init(data)  &&  !string.IsNullOrEmpty(data.code)  &&  Enum.IsDefined(typeof(HelpRequestType), data.code))
            {
                helpRequestType = (HelpRequestType)Enum.Parse(typeof(HelpRequestType), data.code);
                return true;
            }
            return false;
        }
    }
}
