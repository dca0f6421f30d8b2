/*
 * Styles a staff avatar card from its data. The background type picks the frame and background
 * sprites. A locked or unlocked look recolours every Image under the listed transforms and swaps
 * its material. SetAvatar drives both steps from the same bgType, SetOnClick wires the card
 * button, and the two animation methods fire animator triggers whose names come from serialized
 * fields.
 */
using System.Collections.Generic;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class StaffAvatarUI : MonoBehaviour
    {
        /// <summary>
        /// Aliases share the values of the first three members. colored, active and Gray behave as
        /// common, Blue behaves as canStart, and colorless and inactiveMask behave as grayscale in
        /// every comparison and switch below.
        /// </summary>
        public enum BgType
        {
            common,
            canStart,
            grayscale,
            colored = common,
            colorless = grayscale,
            active = common,
            inactiveMask = grayscale,
            Blue = canStart,
            Gray = common
        }
        
        [SerializeField] private SpriteReference unlockedFrameSprite;
        [SerializeField] private SpriteReference lockedFrameSprite;
        
        [SerializeField] private SpriteReference unlockedBackgroundSprite;
        [SerializeField] private SpriteReference canStartBackgroundSprite;
        [SerializeField] private SpriteReference lockedBackgroundSprite;
        
        [SerializeField] private MaterialReference defaultMaterial;
        [SerializeField] private MaterialReference lockedMaterial;
        
        [SerializeField] private ColourReference defaultTintColour;
        [SerializeField] private ColourReference lockedTintColour;

        [SerializeField] private Image frame;
        [SerializeField] private Image background;

        [SerializeField] private ButtonUI button;

        [SerializeField] private Animator avatarAnimator;

        [SerializeField] private List<Transform> objectsToTint = new List<Transform>();

        [SerializeField] private string taskCompletedTrigger = "TaskCompleted";
        [SerializeField] private string taskProgressTrigger = "TaskProgress";
        
        public void SetAvatar(StaffAvatarData avatarData)
        {
            SetBackground(avatarData.bgType);
            // Only grayscale and its aliases count as locked; common and canStart both get the
            // default tint and material.
            SetAvatarTint(avatarData.bgType != StaffAvatarUI.BgType.grayscale);
        }

        public void SetOnClick(UnityAction onClick)
        {
            // Only the click callback is passed, and a missing button makes this a no-op.
            if (button != null)
                button.SetButton(onClick, null, null, null);
        }

        void SetAvatarTint(bool isUnlocked)
        {
            var allImages = new List<Image>();
            
            // Images are gathered again on every call, so children added since the last call are
            // recoloured too. GetComponentsInChildren includes each listed object's own Image and
            // by default skips inactive children. A transform listed together with its parent
            // yields its images twice, which only repeats the same assignment.
            for (int i = 0; i < objectsToTint.Count; i++)
            {
                allImages.AddRange(objectsToTint[i].GetComponentsInChildren<Image>());
            }
            
            var colour = isUnlocked ? defaultTintColour.Value : lockedTintColour.Value;
            var material =  isUnlocked ? defaultMaterial.Value : lockedMaterial.Value;

            for (int i = 0; i < allImages.Count; i++)
            {
                allImages[i].color = colour;
                allImages[i].material = material;
            }
        }

        void SetBackground(BgType type)
        {
            // A value outside the three base members leaves both sprites unchanged. canStart keeps
            // the unlocked frame and swaps only the background.
            switch (type)
            {
                case BgType.common:
                    frame.sprite = unlockedFrameSprite.Value;
                    background.sprite = unlockedBackgroundSprite.Value;
                    break;
                case BgType.canStart:
                    frame.sprite = unlockedFrameSprite.Value;
                    background.sprite = canStartBackgroundSprite.Value;
                    break;
                case BgType.grayscale:
                    frame.sprite = lockedFrameSprite.Value;
                    background.sprite = lockedBackgroundSprite.Value;
                    break;
            }
        }

        public void PlayTaskCompleteAnimation()
        {
            // Without an animator the trigger is skipped silently.
            if (avatarAnimator == null)
                return;

            avatarAnimator.SetTrigger(taskCompletedTrigger);
        }
        
        public void PlayTaskProgressAnimation()
        {
            if (avatarAnimator == null)
                return;

            avatarAnimator.SetTrigger(taskProgressTrigger);
        }
    }
}
