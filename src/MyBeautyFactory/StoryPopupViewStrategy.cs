/*
 * Copies the fields of StoryPopupData onto StoryPopupUI in one pass; StoryPopupController calls it
 * when its view is created.
 */
using UnityEngine;
using UnityEngine.Events;
using SmartUI;


namespace MyBeautyFactory
{
    /// <summary>
    /// A view strategy for displaying <see cref="StoryPopupData"/> onto <see cref="StoryPopupUI"/>
    /// </summary>
    public class StoryPopupViewStrategy
    {
        public void SetView(StoryPopupData data, StoryPopupUI panelUI)
        {
            // resetAvatar decides whether an existing avatar is replaced or kept.
            panelUI.SetCharacterAvatar(data.characterAvatar, data.resetAvatar);

            panelUI.SetCloseButton(data.onCloseButtonClick);
            panelUI.SetStoryToggle(data.onStoryBookmarkToggle);
            panelUI.SetBacklogToggle(data.onBacklogBookmarkToggle);

            panelUI.SetTitleLoc(data.titleTerm);
            panelUI.SetFacilityIcon(data.facilityIconSprite);
        }
    }
}
