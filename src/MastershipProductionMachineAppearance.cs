/*
 * Component with mastery appearance and gauge methods whose bodies perform no work.
 */
using UnityEngine;

public class MastershipProductionMachineAppearance : MonoBehaviour {
    public void SetAppearance(int masteryLevel, bool showAnimation = true) {
    }

    public void TurnGaugeRed() {
        
    }
}
