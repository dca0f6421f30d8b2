/*
 * Keeps at most one tooltip widget. It is created through ToolTipFactory on first request and
 * returned for every type. Both destroy methods remove the widget and clear the field; they throw
 * if called while it is null.
 */
using UnityEngine;

[RequireComponent(typeof(ToolTipFactory))]
public class ToolTipPool : MonoBehaviour
{
    private ToolTipBaseUI defaultToolTip;
    private ToolTipFactory toolTipFactory;

    private void Awake()
    {
        toolTipFactory = GetComponent<ToolTipFactory>();
    }

    public ToolTipBaseUI GetToolTip(ToolTipType type)
    {
        if (defaultToolTip == null)
        {
            defaultToolTip = toolTipFactory.GetToolTip();
        }
        return defaultToolTip;
    }
    public void DestroyToolTip(ToolTipType type)
    {
        Destroy(defaultToolTip.gameObject);
        defaultToolTip = null;
    }
    public void DestroyAllToolTips()
    {
        Destroy(defaultToolTip.gameObject);
        defaultToolTip = null;
    }
}
