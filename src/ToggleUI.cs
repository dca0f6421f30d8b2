/*
 * This wraps a Unity Toggle and forwards its value changes to a stored callback through OnToggle,
 * which can skip a repeated value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleUI : MonoBehaviour
{
    public void SetToggleActive(bool setActive)
    {
        gameObject.SetActive(setActive);
    }
    
    private UnityEngine.Events.UnityAction<bool> onToggle;
    [SerializeField]
    private Toggle toggle;

    private bool forceValueChangeToggle;

    private bool previousValue;
    
    public void SetToggle(UnityEngine.Events.UnityAction<bool> onToggleAction,
        bool isOn,
        ToggleGroup toggleGroup = null,
        bool isInteractable = true,
        bool forceValueChangeToggle = false)
    {
        // previousValue starts opposite to isOn, so the setup event is never treated as a repeat.
        // The callback is null while SetIsToggleOn runs, so setup does not fire it.
        previousValue = !isOn;
        toggle.interactable = isInteractable;
        SetToggleGroup(toggleGroup);
        onToggle = null;
        SetIsToggleOn(isOn);
        onToggle = onToggleAction;
        this.forceValueChangeToggle = forceValueChangeToggle;
    }

    public void SetIsToggleOn(bool isOn)
    {
        // When the value already matches, the event is invoked by hand so that listeners still
        // receive the state. Otherwise, setting isOn raises the event itself.
        if (toggle.isOn == isOn)
        {
            toggle.onValueChanged.Invoke(isOn);
        }
        else
        {
            toggle.isOn = isOn;
        }
    }

    public void SetToggleGroup(ToggleGroup toggleGroup)
    {
        // A null group leaves any current group in place rather than clearing it.
        if (toggleGroup == null)
        {
            return;
        }

        toggle.group = toggleGroup;
    }

    public void OnToggle(bool isOn)
    {
        // With the force flag set, a value equal to the last one is dropped. For example,
        // previousValue true followed by an event of true is skipped. Without the flag, every
        // event reaches the callback.
        if (previousValue == isOn && forceValueChangeToggle)
        {
            return;
        }
        
        if (onToggle != null)
        {
            onToggle(isOn);
        }

        previousValue = isOn;
    }
}
