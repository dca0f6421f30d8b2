/*
 * Points the camera at the spa name sign, opens the sign through its OnClick, and advances the
 * tutorial when a NamedSpa notification arrives.
 */
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;

public class NameSpaStep : BaseTutorialStep
{
    /// <summary>
    /// Added to the sign's world position, so the camera targets a point one unit along x and two
    /// units back along z from it.
    /// </summary>
    private Vector3 _signPositionOffset = new Vector3(1, 0, -2);
    
    protected override void SubscribeToCompleteNotification()
    {
        NotificationCenter.Instance.NamedSpa.Notification += NamedSpa_Notification;
    }
    
    private void NamedSpa_Notification(SpaNamedEventArgs eventArgs)
    {
        currentStep.SetNextStep();
    }
 
    protected override void PostShowStep()
    {
        TutorialUIController_MBF.Instance.TargetCameraToPosition(ReferenceHolder.Get().BeautySpaNameSign.transform.position + _signPositionOffset);
        ReferenceHolder.Get().BeautySpaNameSign.OnClick();
    }
    
    public override void OnDestroy()
    {
        NotificationCenter.Instance.NamedSpa.Notification -= NamedSpa_Notification;
    }
}
