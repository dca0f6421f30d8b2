/*
 * A button that acts as one member of a radio-style group. Clicking a button that is not
 * highlighted highlights it, runs its action and then unhighlights every listed sibling. Clicking
 * a button that is already highlighted does nothing. Highlighting swaps both the icon sprite and
 * the background sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonUI : MonoBehaviour
{
    public void SetToggleButtonActive(bool setActive)
    {
        gameObject.SetActive(setActive);
    }

    [SerializeField] 
    private Image buttonBackground;

    [SerializeField] 
    private Image buttonIcon;

    [SerializeField] 
    private Sprite downlightedBackgroundSprite;

    [SerializeField] 
    private Sprite downlightedIconSprite;

    [SerializeField] 
    private Sprite highlightedBackgroundSprite;

    [SerializeField] 
    private Sprite highlightedIconSprite;

    private bool isHighlighted = false;

    private UnityEngine.Events.UnityAction onClickAction;

    public void SetHighlighted(bool setHighlighted)
    {
        isHighlighted = setHighlighted;
        buttonIcon.sprite = isHighlighted ? highlightedIconSprite : downlightedIconSprite;
        buttonBackground.sprite = isHighlighted ? highlightedBackgroundSprite : downlightedBackgroundSprite;
    }
    
    public void SetOnclickAction(UnityEngine.Events.UnityAction action)
    {
        onClickAction = action;
    }
    
    /// <summary>
    /// This neither touches the siblings nor runs the action, so the caller keeps the group
    /// consistent when setting an initial state.
    /// </summary>
    public void SetToggleButton(UnityEngine.Events.UnityAction action, bool setHighlighted)
    {
        SetOnclickAction(action);
        SetHighlighted(setHighlighted);
    }

    [SerializeField]
    private ToggleButtonUI[] toggleButtonSiblings;
    
    public void OnClick()
    {
        if(isHighlighted)
            return;

        SetHighlighted(true);

        // The action runs before the siblings are cleared, so while it runs the previously chosen
        // sibling still shows as highlighted.
        onClickAction?.Invoke();

        if (toggleButtonSiblings == null)
            return;

        // If this list contains the button itself, the button ends up unhighlighted right after
        // its own click.
        for (int i = 0; i < toggleButtonSiblings.Length; i++)
        {
            toggleButtonSiblings[i].SetHighlighted(false);
        }
    }
}
