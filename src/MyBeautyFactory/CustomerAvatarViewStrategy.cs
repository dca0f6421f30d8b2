/*
 * Default avatar rendering: copies every feature sprite from the data into the matching layer,
 * then sets the button, the premium-dependent frame, selection frame, light sweep and background.
 * It then applies grayscale and hides the in-service image. Subclasses override SetView to draw
 * other looks.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class CustomerAvatarViewStrategy
    {
        public virtual void SetView(CustomerAvatarData customerAvatarData, CustomerAvatarUI customerAvatarUI)
        {
            // Changes the data itself: while the tutorial flag is off, the selection state becomes
            // invisible, which later hides the selection frame and stops the light sweep.
            if (!TutorialValues_MBF.IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled())
                customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;
            customerAvatarUI.SetHairsBack(customerAvatarData.hairsBackSprite);
            customerAvatarUI.SetChest(customerAvatarData.chestSprite);
            customerAvatarUI.SetNeck(customerAvatarData.neckSprite);
            customerAvatarUI.SetFace(customerAvatarData.faceSprite);
            customerAvatarUI.SetCloth(customerAvatarData.clothSprite);
            customerAvatarUI.SetEyes(customerAvatarData.eyesSprite);
            customerAvatarUI.SetEyesMakeup(customerAvatarData.eyesMakeupSprite);
            customerAvatarUI.SetEar(customerAvatarData.earSprite);
            customerAvatarUI.SetEyebrows(customerAvatarData.eyebrowsSprite);
            customerAvatarUI.SetNose(customerAvatarData.noseSprite);
            customerAvatarUI.SetMouth(customerAvatarData.mouthSprite);
            customerAvatarUI.SetGlases(customerAvatarData.glasesSprite);
            customerAvatarUI.SetHairsFront(customerAvatarData.hairsFrontSprite);

            customerAvatarUI.SetAvatarButton(customerAvatarData.onAvatarButtonClick);
            customerAvatarUI.SetFrame(customerAvatarData.isPremium);
            customerAvatarUI.SetSelectionFrame(customerAvatarData.isPremium, customerAvatarData.selectionState);
            customerAvatarUI.SetLightsweep(customerAvatarData.selectionState);
            customerAvatarUI.SetBackground(customerAvatarData.isPremium);

            customerAvatarUI.SetGrayscale(customerAvatarData.isGrayScale);
            // Hiding the in-service image undoes what the in-service strategy shows, so the same
            // UI can switch between the two strategies.
            customerAvatarUI.SetInServiceAvatarImageActive(false);
        }
    }
}
