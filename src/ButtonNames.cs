/// <summary>
/// Button identifiers reported with a click, beside the popup's PopupNames; None marks no button.
/// </summary>
public enum ButtonNames
{
    None = 0,
    Close = 1,
    Confirm = 2
}
