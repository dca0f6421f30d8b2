/*
 * Carries a staff panel's avatar prefab, the click action shared by the avatar and the button, and
 * whether a completion checkmark shows.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class StaffServicePanelData
    {
        public GameObject avatarPrefab;
        public UnityEngine.Events.UnityAction onStaffButton;
        public bool isChapterCompleted;
    }
}
