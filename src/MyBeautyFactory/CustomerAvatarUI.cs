/*
 * Draws a layered customer avatar from separate Image components, one per feature, plus a frame,
 * background, selection frame, light sweep and an in-service image. Feature setters hide a layer
 * when given a null sprite and show it otherwise. Frame, background and selection sprites come
 * from a basic or a premium CustomerAvatarSprites asset. Grayscale reaches only the images listed
 * in avatarImages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace MyBeautyFactory
{
    public class CustomerAvatarUI : MonoBehaviour
    {
        [SerializeField]
        private Image chest;
        [SerializeField]
        private Image cloth;
        [SerializeField]
        private Image ear;
        [SerializeField]
        private Image eyebrows;
        [SerializeField]
        private Image eyes;
        [SerializeField]
        private Image eyesMakeup;
        [SerializeField]
        private Image face;
        [SerializeField]
        private Image glases;
        [SerializeField]
        private Image hairsBack;
        [SerializeField]
        private Image hairsFront;
        [SerializeField]
        private Image mouth;
        [SerializeField]
        private Image neck;
        [SerializeField]
        private Image nose;
        /// <summary>
        /// Shown in place of the feature layers by the in-service strategy; the regular strategy
        /// hides it.
        /// </summary>
        [SerializeField]
        private Image inServiceAvatar;
        [SerializeField]
        private ButtonUI onAvatarButton;
        [SerializeField]
        private Image frame;
        [SerializeField]
        private Image background;

        [SerializeField]
        private Image selectionFrame;
        /// <summary>
        /// Sprite sets picked by isPremium in SetFrame, SetSelectionFrame and SetBackground.
        /// </summary>
        [SerializeField]
        private CustomerAvatarSprites basicAvatarSprites;
        [SerializeField]
        private CustomerAvatarSprites premiumAvatarSprites;
        [SerializeField]
        private LightSweepScriptAnimation lightSweep;
        /// <summary>
        /// Images that SetGrayscale changes; layers not listed here keep their material.
        /// </summary>
        [SerializeField]
        private List<Image> avatarImages;
        /// <summary>
        /// Shared material put on the listed images while grayscale is on.
        /// </summary>
        [SerializeField]
        private Material grayScale;
        /// <summary>
        /// Toggles the layer's GameObject instead of clearing the sprite. For example,
        /// SetGlases(null) hides the glases image but leaves its previous sprite assigned.
        /// </summary>
        private void SetAvatarFeature(Image featureImage, Sprite spriteToSet)
        {
            if (spriteToSet == null)
            {
                featureImage.gameObject.SetActive(false);
            }
            else
            {
                featureImage.gameObject.SetActive(true);
                featureImage.sprite = spriteToSet;
            }
        }

        public void SetHairsBack(Sprite spriteToSet)
        {
            SetAvatarFeature(hairsBack, spriteToSet);
        }

        public void SetCloth(Sprite spriteToSet)
        {
            SetAvatarFeature(cloth, spriteToSet);
        }

        public void SetChest(Sprite spriteToSet)
        {
            SetAvatarFeature(chest, spriteToSet);
        }

        public void SetNeck(Sprite spriteToSet)
        {
            SetAvatarFeature(neck, spriteToSet);
        }

        public void SetFace(Sprite spriteToSet)
        {
            SetAvatarFeature(face, spriteToSet);
        }

        public void SetEyes(Sprite spriteToSet)
        {
            SetAvatarFeature(eyes, spriteToSet);
        }

        public void SetEyebrows(Sprite spriteToSet)
        {
            SetAvatarFeature(eyebrows, spriteToSet);
        }

        public void SetNose(Sprite spriteToSet)
        {
            SetAvatarFeature(nose, spriteToSet);
        }

        public void SetMouth(Sprite spriteToSet)
        {
            SetAvatarFeature(mouth, spriteToSet);
        }

        public void SetGlases(Sprite spriteToSet)
        {
            SetAvatarFeature(glases, spriteToSet);
        }

        public void SetHairsFront(Sprite spriteToSet)
        {
            SetAvatarFeature(hairsFront, spriteToSet);
        }

        public void SetEyesMakeup(Sprite spriteToSet)
        {
            SetAvatarFeature(eyesMakeup, spriteToSet);
        }

        public void SetEar(Sprite spriteToSet)
        {
            SetAvatarFeature(ear, spriteToSet);
        }

        public void SetInServiceAvatarImageActive(bool setActive)
        {
            inServiceAvatar.gameObject.SetActive(setActive);
        }

        public void SetAvatarButton(UnityAction onClick)
        {
            onAvatarButton.SetButton(onClick);
        }

        /// <summary>
        /// Only the sprite changes; the frame's visibility is not touched.
        /// </summary>
        public void SetFrame(bool isPremium)
        {
            frame.sprite = isPremium ? premiumAvatarSprites.frame : basicAvatarSprites.frame;
        }

        /// <summary>
        /// Toggles only the selection frame's GameObject; SetSelectionFrame calls it before
        /// choosing a sprite.
        /// </summary>
        public void SetSelectionFrameActive(bool setActive)
        {
            selectionFrame.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// invisible hides the frame and returns before any sprite is chosen. deselected and
        /// selected show the frame with the matching sprite from the premium or basic set.
        /// </summary>
        public void SetSelectionFrame(bool isPremium, CustomerAvatarData.SelectionState selectionState)
        {
            if (selectionState == CustomerAvatarData.SelectionState.invisible)
            {
                SetSelectionFrameActive(false);
                return;
            }
            SetSelectionFrameActive(true);
            var customerAvatarSprites = isPremium ? premiumAvatarSprites : basicAvatarSprites;
            switch (selectionState)
            {
                case CustomerAvatarData.SelectionState.deselected:
                    selectionFrame.sprite = customerAvatarSprites.deselectedFrame;
                    break;

                case CustomerAvatarData.SelectionState.selected:
                    selectionFrame.sprite = customerAvatarSprites.selectedFrame;
                    break;

            }
        }

        /// <summary>
        /// As in SetFrame, only the sprite changes.
        /// </summary>
        public void SetBackground(bool isPremium)
        {
            background.sprite = isPremium ? premiumAvatarSprites.background : basicAvatarSprites.background; ;
        }

        /// <summary>
        /// The sweep runs only for selected. For the other states it is stopped before its object
        /// is deactivated.
        /// </summary>
        public void SetLightsweep(CustomerAvatarData.SelectionState selectionState)
        {
            if (selectionState == CustomerAvatarData.SelectionState.selected)
            {
                lightSweep.gameObject.SetActive(true);
                lightSweep.StartAnimation();
            }
            else
            {
                lightSweep.StopAnimation();
                lightSweep.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Assigns the one shared grayscale material, or null to return each Image to its default
        /// material.
        /// </summary>
        public void SetGrayscale(bool isGrayscale)
        {
            foreach (var avatarImage in avatarImages)
            {
                avatarImage.material = isGrayscale ? grayScale : null;
            }
        }
    }
}
