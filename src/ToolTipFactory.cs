/*
 * Creates the default tooltip widget. The prefab is instantiated under this object and its local
 * scale reset to one, undoing the scale change that keeping world space under a scaled parent
 * causes.
 */
using UnityEngine;

public class ToolTipFactory : MonoBehaviour
{
    [SerializeField] private GameObject DefaultToolTipPrefab;

    public ToolTipBaseUI GetToolTip()
    {
        return ReturnDefaultToolTipUI();
    }

    private DefaultToolTipUI ReturnDefaultToolTipUI()
    {
        var tip = Instantiate(DefaultToolTipPrefab, gameObject.transform, true);
        tip.transform.localScale = Vector3.one;
        return tip.GetComponent<DefaultToolTipUI>();
    }
}
