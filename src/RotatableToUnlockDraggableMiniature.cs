/*
 * A draggable tool icon that unlocks its RotatableToUnlock. Initialize makes it the UI's active
 * tool and announces that it was shown. Disabling or destroying it announces that it closed,
 * together with whether it was over the target at that moment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;
using Hospital;
using SimpleUI;

public class RotatableToUnlockDraggableMiniature : Hospital.DraggableMiniature
{
    private OnEvent onGet;
    private OnEvent onEnd;
    private RotatableToUnlock _rotatableToUnlock;
    private RotatableToUnlockType type;

    [Header("Images")]
    [SerializeField] private Image toolImage;

    private void OnDisable()
    {
        NotificationCenter.Instance.UnlockDraggableToolClosed.Invoke(new RemoveObstacleHoverEventArgs(CheckIsOverState()));
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.UnlockDraggableToolClosed.Invoke(new RemoveObstacleHoverEventArgs(CheckIsOverState()));
    }

    public void Initialize(RotatableToUnlock rotatableToUnlock, RotatableToUnlockType toolType, RectTransform panel, OnEvent onEnd = null, OnEvent onGet = null)
    {
        UIController.get.ActiveTool = gameObject;
        Initialize(onEnd);
        this.onGet = onGet;
        this.onEnd = onEnd;

        _rotatableToUnlock = rotatableToUnlock;
        type = toolType;

        NotificationCenter.Instance.UnlockDraggableToolShowed.Invoke(new BaseNotificationEventArgs(null));
    }

    public override void OnReleaseState()
    {
    }

    public override void OnMoveState()
    {
    }

    /// <summary>
    /// Starts unlocking whenever it is called, whatever the position, and always reports true.
    /// </summary>
    public override bool OverState() 
    {
        if (_rotatableToUnlock != null)
        {
            _rotatableToUnlock.StartUnlocking();
        }

        return true;
    }

    public override void OutwithState() 
    {
    }

    public override bool CheckIsOverState()
    {
        if (_rotatableToUnlock != null)
        {
            // Bounds are inclusive at both ends. For example, an object at (10, 4) with 2×3 tiles
            // accepts x from 10 to 12 and y from 4 to 7, one tile past its size each way.
            return 
                GetOnMapPosition().x >= _rotatableToUnlock.position.x 
                && GetOnMapPosition().y >= _rotatableToUnlock.position.y 
                && GetOnMapPosition().x <= _rotatableToUnlock.position.x + _rotatableToUnlock.actualData.tilesX
                && GetOnMapPosition().y <= _rotatableToUnlock.position.y + _rotatableToUnlock.actualData.tilesY;
        }

        return false;
    }
}
