/*
 * Describes one dialogue popup; viewStrategy chooses which parts are shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class DialoguePopupData
    {
        public DialoguePopupViewStrategy viewStrategy;
        public GameObject characterAvatar;
        public ButtonUI2Data confirmButtonData;
        public Sprite facilityIconSprite;
        /// <summary>
        /// True replaces any avatar already shown; false keeps an existing one.
        /// </summary>
        public bool destroyAvatarAtInit = true;
        public string titleTerm = "-";
    }
}
