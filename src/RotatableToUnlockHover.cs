/*
 * A single shared hover panel for a RotatableToUnlock. Open creates the instance once and
 * re-initializes it for each object. Each initialization destroys the old slot elements and adds
 * one RotatableToUnlockHoverElement with the unlock tool prefab and the tool type. The hover is
 * placed using the object's tile size plus HoverTileOffset, and GetActive returns it only while
 * its GameObject is active.
 */
using Hospital;
using I2.Loc;
using SimpleUI;
using UnityEngine;
using UnityEngine.UI;

public class RotatableToUnlockHover : ProductionHover
{
    /// <summary>
    /// The one instance shared by every RotatableToUnlock.
    /// </summary>
    private static RotatableToUnlockHover hover;

    private RotatableToUnlock _rotatableToUnlock;

    [SerializeField] private GameObject unlockToolPrefab;
    [SerializeField] private GameObject unlockHoverElementPrefab;

    private GameObject tool;

    public static RotatableToUnlockHover Open(RotatableToUnlock rotatableToUnlock, System.Action OnClose = null)
    {
        if (hover == null)
        {
            // Created only on the first Open; later calls re-initialize the same instance.
            var hoverGO = Instantiate(UIController.get.rotatableToUnlockHover);
            hover = hoverGO.GetComponent<RotatableToUnlockHover>();
        }

        hover.Initialize(rotatableToUnlock, OnClose);

        NotificationCenter.Instance.HoverOpened.Invoke(new HoverNotificationEventArgs(HoverType.RotatableToUnlockHover));

        return hover;
    }

    private void Initialize(RotatableToUnlock rotatableToUnlock, System.Action onClose = null)
    {
        _rotatableToUnlock = rotatableToUnlock;

        base.Initialize(rotatableToUnlock, onClose);
        // SetLayout destroys the existing slot elements before the new tool element is added.
        SetLayout();

        ItemHover.gameObject.SetActive(true);

        InitializeTool(_rotatableToUnlock.GetInfos().RotatableToUnlockType, spotArea.transform);
    }

    private void InitializeTool(RotatableToUnlockType rotatableToUnlockType, Transform parent)
    {
        tool = Instantiate(unlockHoverElementPrefab);

        tool.GetComponent<RotatableToUnlockHoverElement>().Initialize(_rotatableToUnlock, unlockToolPrefab, rotatableToUnlockType);

        // Position is zeroed before parenting. The scale is then reset to one and the element
        // moved last among its siblings so it draws on top.
        tool.transform.position = Vector3.zero;
        tool.transform.SetParent(parent);
        tool.transform.localScale = Vector3.one;
        tool.transform.SetAsLastSibling();
        tool.SetActive(true);

        // Tracked here so the next SetLayout destroys it.
        slotAreaObjects.Add(tool.gameObject);
    }

    public static RotatableToUnlockHover GetActive()
    {
        // Returns null when there is no instance, it was destroyed, or it is inactive.
        return hover != null && hover.gameObject != null && hover.gameObject.activeSelf ? hover : null;
    }

    public void CloseWithNotification()
    {
        Close();
        NotificationCenter.Instance.HoverClosed.Invoke(new HoverNotificationEventArgs(HoverType.RotatableToUnlockHover));
    }

    public override void Close()
    {
        base.Close();
    }

    protected override void SetLayout()
    {
        for (int i = 0; i < slotAreaObjects.Count; i++)
        {
            Destroy(slotAreaObjects[i].gameObject);
        }
    }

	protected override Vector3 GetHoverOffset()
	{
        // For example, a 2×3 object with HoverTileOffset 1 gives an offset of (3, 0, 4).
        return new Vector3(_rotatableToUnlock.actualData.tilesX + _rotatableToUnlock.GetInfos().HoverTileOffset,
			0,
			_rotatableToUnlock.actualData.tilesY + _rotatableToUnlock.GetInfos().HoverTileOffset);
	}

    public override void SpeedUpWithDiamonds()
    {
    }

    protected override void Setup()
    {
    }

    public RotatableToUnlockHoverElement GetCleanElement()
    {
        return tool.GetComponent<RotatableToUnlockHoverElement>();
    }
}
