using UnityEngine;

/// <summary>
/// Base of the popup initializers. An initializer sits on its panel (next to the panel's
/// UIComponent): Open shows that panel through UIManager and Exit closes it. Subclasses fill the
/// popup around these calls; showing or closing a panel twice does no harm.
/// </summary>
public abstract class UIInitializer : MonoBehaviour
{
    public virtual void Open()
    {
        UIComponent panel = GetPanel();
        if (panel == null)
        {
            Debug.LogWarning(GetType().Name + " has no UIComponent to open");
            return;
        }

        UIManager.onShowPanel(panel.panelType);
    }

    public virtual void Exit()
    {
        UIComponent panel = GetPanel();
        if (panel == null)
        {
            return;
        }

        if (UIManager.isPanelOnStack(panel.panelType))
        {
            UIManager.onClosePanel(panel.panelType);
        }
    }

    private UIComponent GetPanel()
    {
        UIComponent panel = GetComponent<UIComponent>();
        if (panel == null)
        {
            panel = GetComponentInParent<UIComponent>();
        }
        return panel;
    }
}
