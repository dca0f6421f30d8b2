/*
 * Positions a tooltip RectTransform near the mouse and keeps it on screen while the left mouse
 * button is held. ShowToolTip sets per-type reference deltas and preferred offsets, derives
 * default offsets from the current rt size, then picks the first placement that CanBePlaced
 * accepts and applies it through SetPosition. A coroutine repeats the placement check and
 * positioning every frame, then hides the tooltip once the button is released. XOffset and YOffset
 * are the state shared by the Apply methods and SetPosition. Canvas scale converts canvas units to
 * pixels, so SetCanvasLocalScaleReference must be given a non-zero scale before showing.
 */
using System.Collections;
using UnityEngine;

public abstract class ToolTipBaseUI : MonoBehaviour
{
    /// <summary>
    /// The tooltip's own RectTransform. Its sizeDelta feeds the default offsets, its world corners
    /// give the placement test size, and its anchoredPosition receives the result.
    /// </summary>
    [SerializeField]
    protected RectTransform rt;
    /// <summary>
    /// Offset in canvas units added to the mouse position by SetPosition. It is overwritten by
    /// SetupToolTipOffset and by whichever Apply method CheckScreenBoundaries picks.
    /// </summary>
    private float XOffset;
    private float YOffset;
    /// <summary>
    /// Zero until SetCanvasLocalScaleReference is called, and SetPosition divides by its x and y.
    /// </summary>
    private Vector3 canvasLocalScale;

    private Coroutine draggingUpdateCoroutine;

    /// <summary>
    /// Set from half the tooltip size plus the fixed gaps below. Its x is negative, so the TOP,
    /// LEFT, RIGHT and BOTTOM placements are built from it by zeroing or negating one axis.
    /// </summary>
    private Vector2 DEFAULT_TOOL_TIP_OFFSETS_VALUES;

    /// <summary>
    /// Extra gaps in canvas units, beyond half the tooltip size, between the mouse and the tooltip
    /// centre.
    /// </summary>
    private int X_OFFSET_FROM_MOUSE_INPUT = 95; 
    private int Y_OFFSET_FROM_MOUSE_INPUT = 85;

    /// <summary>
    /// Shift in canvas units applied to the mouse position before any placement test or
    /// positioning. It is reset on every ShowToolTip.
    /// </summary>
    private float mousePositionDelta_X_as_ReferencePoint;
    private float mousePositionDelta_Y_as_ReferencePoint;

    /// <summary>
    /// Per-type preferred centre offsets. A zero vector means the type has none, and CanBePlaced
    /// then rejects that placement.
    /// </summary>
    private Vector2 STARTING_TOOLTIP_POSITION;
    private Vector2 ALTERNATIVE_STARTING_TOOLTIP_POSITION;


    /// <summary>
    /// Implemented per tooltip layout; DefaultToolTipUI clears its sections and sets rt.sizeDelta
    /// from its size table.
    /// </summary>
    public abstract void ClearToolTip();
    public abstract void SetToolTipSize(ToolTipSize size);

    /// <summary>
    /// The default offsets use rt.sizeDelta at this moment, so the size must already be set.
    /// </summary>
    public void ShowToolTip(ToolTipData data)
    {
        ModyfiOffsetsFromMouseDependngOnToolTipType(data.toolTipType);
        SetStartingPosition(data.toolTipType);
        SetAlternativeStartingPosition(data.toolTipType);
        SetupToolTipOffset(data);
        SetPosition();
        CheckScreenBoundaries();
        SetPosition();
        // Activation comes before StartCoroutine because Unity does not start coroutines on an
        // inactive object. The coroutine runs up to its first yield inside this call, so the
        // tooltip hides at once if button 0 is not held.
        gameObject.SetActive(true);
        draggingUpdateCoroutine = StartCoroutine(MoveToolTip());
    }

    /// <summary>
    /// Resets both deltas to 0 each time; only SowingProductionDescription changes them.
    /// </summary>
    private void ModyfiOffsetsFromMouseDependngOnToolTipType(ToolTipType toolTipType)
    {
        // default : mousePositionDelta_X_as_ReferencePoint = 0 , mousePositionDelta_Y_as_ReferencePoint = 0

        mousePositionDelta_X_as_ReferencePoint = 0;
        mousePositionDelta_Y_as_ReferencePoint = 0;

        switch (toolTipType)
        {
            case ToolTipType.MedicineDescription:
                    // do nothing - as above
                break;
            case ToolTipType.SpecialItemDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PlantItemDescription:
                    // do nothing - as above
                break;
            case ToolTipType.BaseElixirDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PlainTextDescription:
                    // do nothing - as above
                break;
            case ToolTipType.SowingProductionDescription:
                    // Moves the reference point 100 canvas units up, scaled to pixels by
                    // canvasLocalScale.
                    mousePositionDelta_Y_as_ReferencePoint = 100;
                break;
            case ToolTipType.ClientCardTreamentDescription:
                    // do nothing - as above
                break;
            case ToolTipType.UnlockOnLevelDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PrerequisiteDescription:
                    // do nothing - as above
                break;
            case ToolTipType.ClientsInfoDescription:
                break;
            case ToolTipType.TreatmentTypeDescription:
                break;
            case ToolTipType.TestType:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only ClientsInfoDescription gets a starting offset (-450, -300). Every other type stays at
    /// zero and skips the STARTING placement.
    /// </summary>
    private void SetStartingPosition(ToolTipType toolTipType)
    {
        // default : STARTING_TOOLTIP_POSITION = Vector2.zero

        STARTING_TOOLTIP_POSITION = Vector2.zero;

        switch (toolTipType)
        {
            case ToolTipType.MedicineDescription:
                    // do nothing - as above
                break;
            case ToolTipType.SpecialItemDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PlantItemDescription:
                    // do nothing - as above
                break;
            case ToolTipType.BaseElixirDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PlainTextDescription:
                    // do nothing - as above
                break;
            case ToolTipType.SowingProductionDescription:
                    // do nothing - as above
                break;
            case ToolTipType.ClientCardTreamentDescription:
                    // do nothing - as above
                break;
            case ToolTipType.UnlockOnLevelDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PrerequisiteDescription:
                    // do nothing - as above
                break;
            case ToolTipType.ClientsInfoDescription:
                STARTING_TOOLTIP_POSITION.x = -450f;
                STARTING_TOOLTIP_POSITION.y = -300f;
                break;
            case ToolTipType.TreatmentTypeDescription:
                break;
            case ToolTipType.TestType:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ClientsInfoDescription mirrors its starting offset on x to (450, -300).
    /// </summary>
    private void SetAlternativeStartingPosition(ToolTipType toolTipType)
    {
        // default : ALTERNATIVE_STARTING_TOOLTIP_POSITION = Vector2.zero

        ALTERNATIVE_STARTING_TOOLTIP_POSITION = Vector2.zero;

        //it is used as alternative position for the tooltip when it cannot be placed above tooltip target object

        switch (toolTipType)
        {
            case ToolTipType.MedicineDescription:
                    // do nothing - as above
                break;
            case ToolTipType.SpecialItemDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PlantItemDescription:
                    // do nothing - as above
                break;
            case ToolTipType.BaseElixirDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PlainTextDescription:
                    // do nothing - as above
                break;
            case ToolTipType.SowingProductionDescription:
                    // do nothing - as above
                break;
            case ToolTipType.ClientCardTreamentDescription:
                    // do nothing - as above
                break;
            case ToolTipType.UnlockOnLevelDescription:
                    // do nothing - as above
                break;
            case ToolTipType.PrerequisiteDescription:
                    // do nothing - as above
                break;
            case ToolTipType.ClientsInfoDescription:
                ALTERNATIVE_STARTING_TOOLTIP_POSITION.x = 450f;
                ALTERNATIVE_STARTING_TOOLTIP_POSITION.y = -300f;
                break;
            case ToolTipType.TreatmentTypeDescription:
                break;
            case ToolTipType.TestType:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each frame while button 0 is held, it re-picks a placement and repositions the tooltip, so
    /// the tooltip follows the mouse. It hides itself when the loop ends.
    /// </summary>
    private IEnumerator MoveToolTip()
    {
        while (Input.GetMouseButton(0))
        {
            CheckScreenBoundaries();
            SetPosition();
            yield return null;
        }

        HideTooltip();
    }

    /// <summary>
    /// Example: a 400x200 tooltip gives XOffset -(200 + 95) = -295 and YOffset 100 + 85 = 185.
    /// These also remain the active offsets if no placement fits.
    /// </summary>
    private void SetupToolTipOffset(ToolTipData data)
    {
        XOffset = -(rt.sizeDelta.x / 2 + X_OFFSET_FROM_MOUSE_INPUT);
        YOffset = rt.sizeDelta.y / 2 + Y_OFFSET_FROM_MOUSE_INPUT;
        DEFAULT_TOOL_TIP_OFFSETS_VALUES = new Vector2(XOffset, YOffset);

    }

    /// <summary>
    /// Stops the follow coroutine if one is running, then deactivates the tooltip.
    /// </summary>
    public void HideTooltip()
    {
        if (draggingUpdateCoroutine != null)
        {
            StopCoroutine(draggingUpdateCoroutine);
            draggingUpdateCoroutine = null;
        }
        gameObject.SetActive(false);
    }

    public void SetCanvasLocalScaleReference(Vector3 localScale)
    {
        canvasLocalScale = localScale;
    }

    /// <summary>
    /// Tries placements in a fixed priority: the starting offset, the alternative offset, then top,
    /// left, right and bottom. If none fits, XOffset and YOffset keep their previous values.
    /// </summary>
    private void CheckScreenBoundaries()
    {
        if (CanBePlaced(AvaiablePositions.STARTING))
        {
            ApplyStartingPosition();
        }
        else if (CanBePlaced(AvaiablePositions.ALT_STARTING))
        {
            ApplyAlternaticeStartingPoint();
        }
        else if (CanBePlaced(AvaiablePositions.TOP))
        {
            ApplyDefaultPositionOffset();
        }
        else if (CanBePlaced(AvaiablePositions.LEFT))
        {
            ApplyLeftPositionOffset();
        }
        else if (CanBePlaced(AvaiablePositions.RIGTH))
        {
            ApplyRightPositionOffset();
        }
        else if(CanBePlaced(AvaiablePositions.BOTTOM))
        {
            ApplyBottomPositionOffset();
        }
    }
        
    /// <summary>
    /// Centres a rect the size of the tooltip at the shifted mouse position plus the proposed
    /// offset (converted to pixels by canvasLocalScale). It then checks that rect against the
    /// screen edges relevant to that placement.
    /// </summary>
    public bool CanBePlaced(AvaiablePositions proposedPosition)
    {
        Vector3 mousePosition = GetMousePosition();

        float proposedPlacementXOffsetOfMousePosition = 0;
        float proposedPlacementYOffsetOfMousePosition = 0;

        switch (proposedPosition)
        {
            case AvaiablePositions.STARTING:
                // A zero offset marks the placement as unused for the current tooltip type.
                if(STARTING_TOOLTIP_POSITION == Vector2.zero)
                {
                    return false;
                }
                proposedPlacementXOffsetOfMousePosition = STARTING_TOOLTIP_POSITION.x;
                proposedPlacementYOffsetOfMousePosition = STARTING_TOOLTIP_POSITION.y;
                break;
            case AvaiablePositions.ALT_STARTING:
                if(ALTERNATIVE_STARTING_TOOLTIP_POSITION == Vector2.zero)
                {
                    return false;
                }
                proposedPlacementXOffsetOfMousePosition = ALTERNATIVE_STARTING_TOOLTIP_POSITION.x;
                proposedPlacementYOffsetOfMousePosition = ALTERNATIVE_STARTING_TOOLTIP_POSITION.y;
                break;
            case AvaiablePositions.TOP:
                proposedPlacementXOffsetOfMousePosition = 0;
                proposedPlacementYOffsetOfMousePosition = DEFAULT_TOOL_TIP_OFFSETS_VALUES.y;
                break;
            case AvaiablePositions.LEFT:
                proposedPlacementXOffsetOfMousePosition = DEFAULT_TOOL_TIP_OFFSETS_VALUES.x;
                proposedPlacementYOffsetOfMousePosition = 0;
                break;
            case AvaiablePositions.RIGTH:
                proposedPlacementXOffsetOfMousePosition = -DEFAULT_TOOL_TIP_OFFSETS_VALUES.x;
                proposedPlacementYOffsetOfMousePosition = 0;
                break;
            case AvaiablePositions.BOTTOM:
                proposedPlacementXOffsetOfMousePosition = 0;
                proposedPlacementYOffsetOfMousePosition = -DEFAULT_TOOL_TIP_OFFSETS_VALUES.y;
                break;
            default:
                break;
        }

        // Unity returns world corners in the order bottom-left, top-left, top-right, bottom-right,
        // so these differences give the width and height. Only the size is used, because the
        // centre is replaced on the next line.
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);

        Rect rect = new Rect(Vector2.zero, new Vector2(corners[3].x - corners[0].x, corners[1].y - corners[0].y));
        rect.center = new Vector2(mousePosition.x + proposedPlacementXOffsetOfMousePosition * canvasLocalScale.x, mousePosition.y + proposedPlacementYOffsetOfMousePosition * canvasLocalScale.y);

        // STARTING and ALT_STARTING test all four edges. TOP skips the bottom edge, BOTTOM skips
        // the top, and LEFT and RIGHT test only their own side and the top. The comparisons are
        // strict, so touching an edge counts as not fitting.
        switch (proposedPosition)
        {
            case AvaiablePositions.STARTING:
            case AvaiablePositions.ALT_STARTING:
                if (rect.xMax < Screen.width
                    && rect.xMin > 0
                    && rect.yMin > 0
                    && rect.yMax < Screen.height)
                {
                    return true;
                }
                break;
            case AvaiablePositions.TOP:
                if (rect.yMax < Screen.height
                    && rect.xMin > 0
                    && rect.xMax < Screen.width)
                {
                    return true;
                }
                break;
            case AvaiablePositions.LEFT:
                if (rect.xMin > 0
                    && rect.yMax < Screen.height)
                {
                    return true;
                }
                break;
            case AvaiablePositions.RIGTH:
                if (rect.xMax < Screen.width
                    && rect.yMax < Screen.height)
                {
                    return true;
                }
                break;
            case AvaiablePositions.BOTTOM:
                if (rect.yMin > 0 
                    && rect.xMin > 0 
                    && rect.xMax < Screen.width) 
                {
                    return true;
                }
                break;
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Input.mousePosition in pixels, plus the per-type reference deltas converted from canvas
    /// units by canvasLocalScale.
    /// </summary>
    private Vector3 GetMousePosition()
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.x = mousePosition.x + mousePositionDelta_X_as_ReferencePoint * canvasLocalScale.x;
        mousePosition.y = mousePosition.y + mousePositionDelta_Y_as_ReferencePoint * canvasLocalScale.y;
        return mousePosition;
    }

    private void ApplyStartingPosition()
    {
        XOffset = STARTING_TOOLTIP_POSITION.x;
        YOffset = STARTING_TOOLTIP_POSITION.y;
    }
    private void ApplyAlternaticeStartingPoint()
    {
        XOffset = ALTERNATIVE_STARTING_TOOLTIP_POSITION.x;
        YOffset = ALTERNATIVE_STARTING_TOOLTIP_POSITION.y;
    }
    private void ApplyDefaultPositionOffset()
    {
        XOffset = 0;
        YOffset = DEFAULT_TOOL_TIP_OFFSETS_VALUES.y;
    }

    private void ApplyLeftPositionOffset()
    {
        YOffset = 0;
        XOffset = DEFAULT_TOOL_TIP_OFFSETS_VALUES.x;
    }

    private void ApplyRightPositionOffset()
    {
        YOffset = 0;
        XOffset = -DEFAULT_TOOL_TIP_OFFSETS_VALUES.x;
    }

    private void ApplyBottomPositionOffset()
    {
        XOffset = 0;
        YOffset = -DEFAULT_TOOL_TIP_OFFSETS_VALUES.y;
    }

    /// <summary>
    /// Converts the mouse pixel position into canvas units relative to the screen centre, then adds
    /// the chosen offset. Example: a 1920x1080 screen, scale 0.5 and mouse (1160, 740) give (400,
    /// 400); with offsets (-295, 185) the anchoredPosition is (105, 585). Screen.width/2 is integer
    /// division.
    /// </summary>
    private void SetPosition()
    {
        Vector3 mousePosition = GetMousePosition();
        mousePosition.x -= Screen.width/2;
        mousePosition.x /= canvasLocalScale.x;
        mousePosition.y -= Screen.height/2;
        mousePosition.y /= canvasLocalScale.y;

        rt.anchoredPosition = new Vector2(mousePosition.x + XOffset, mousePosition.y + YOffset);
        
    }
}
