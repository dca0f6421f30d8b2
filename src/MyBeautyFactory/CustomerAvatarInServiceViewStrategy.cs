/*
 * Draws an avatar whose customer is in service. Every feature layer is hidden and the in-service
 * image is shown, while the button, frame, selection frame and light sweep still follow the data.
 * The background always uses the basic set, and grayscale is left untouched, so whatever material
 * an earlier SetView applied stays in place.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class CustomerAvatarInServiceViewStrategy : CustomerAvatarViewStrategy
    {
        public override void SetView(CustomerAvatarData customerAvatarData, CustomerAvatarUI customerAvatarUI)
        {
            // Writes into the shared data object, so the invisible state persists for later
            // renders of the same data.
            if (!TutorialValues_MBF.IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled())
                customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;
            customerAvatarUI.SetHairsBack(null);
            customerAvatarUI.SetChest(null);
            customerAvatarUI.SetNeck(null);
            customerAvatarUI.SetFace(null);
            customerAvatarUI.SetCloth(null);
            customerAvatarUI.SetEyes(null);
            customerAvatarUI.SetEyesMakeup(null);
            customerAvatarUI.SetEar(null);
            customerAvatarUI.SetEyebrows(null);
            customerAvatarUI.SetNose(null);
            customerAvatarUI.SetMouth(null);
            customerAvatarUI.SetGlases(null);
            customerAvatarUI.SetHairsFront(null);

            customerAvatarUI.SetAvatarButton(customerAvatarData.onAvatarButtonClick);
            customerAvatarUI.SetFrame(customerAvatarData.isPremium);
            customerAvatarUI.SetSelectionFrame(customerAvatarData.isPremium, customerAvatarData.selectionState);
            customerAvatarUI.SetLightsweep(customerAvatarData.selectionState);
            customerAvatarUI.SetBackground(false);
            customerAvatarUI.SetInServiceAvatarImageActive(true);
        }
    }
}
