/*
 * Component that passes a mastery level on to a serialized star display controller.
 */
using UnityEngine;

public class MastershipDiagnosticRoomAppearance : MonoBehaviour {
    [SerializeField] private DiagnosticRoomStars starsController;
    
    public void SetAppearance(int masteryLevel) {
        starsController.SetAppearance(masteryLevel);
    }
}
