/*
 * Carries the view strategy and exit callback that the relax room controller receives.
 */
using UnityEngine.Events;

public class LockedRelaxRoomData
{
    public LockedRelaxRoomStrategy viewStrategy;
    
    public UnityAction onExitButtonClick;
}
