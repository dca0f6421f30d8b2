/*
 * A slot in the unlock hover that shows the tool. Pressing it hides the image and spawns a
 * RotatableToUnlockDraggableMiniature at the pointer, under the hovers panel. When the drag ends,
 * the image comes back only if an unlock hover is still active and this element still exists and
 * is active.
 */
using SimpleUI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;

public class RotatableToUnlockHoverElement : BaseHoverElement
{
    private RotatableToUnlock _rotatableToUnlock;

    [SerializeField] private Image toolImage;

    private Hospital.RotatableToUnlockType toolType;

    public void Initialize(RotatableToUnlock rotatableToUnlock, GameObject prefab, Hospital.RotatableToUnlockType rotatableToUnlockType)
    {
        _rotatableToUnlock = rotatableToUnlock;
        toolType = rotatableToUnlockType;
        pref = prefab;
        // The needed indicator is always hidden for the unlock tool.
        neededIndicator.SetActive(false);
        base.Initialize(prefab, null);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        InstantiateTool();
    }

    private void InstantiateTool()
    {
        UpdateBadgeVisibility();
        toolImage.enabled = false;
        GameObject draggableMiniature = GameObject.Instantiate(pref);

        Transform rect = draggableMiniature.transform;

        // Placed at the pointer's screen position, then parented to the hovers panel, scaled to
        // one and moved last so it draws above other hovers.
        rect.position = Input.mousePosition;
        rect.SetParent(UIManager.onGetPanelReference(UiPanel.HoversPanel).transform);
        rect.SetAsLastSibling();
        rect.localScale = Vector3.one;

        // Passes the object and tool type through, so dropping the miniature calls StartUnlocking
        // on the same object.
        draggableMiniature.GetComponent<RotatableToUnlockDraggableMiniature>().Initialize(_rotatableToUnlock, toolType, GetComponent<RectTransform>(), () =>
        {
            if (RotatableToUnlockHover.GetActive() != null && gameObject && gameObject.activeSelf)
            {
                ShowImage();
            }
        });
    }

    public void ShowImage()
    {
        toolImage.enabled = true;
    }
}
