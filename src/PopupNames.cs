/// <summary>
/// Popup identifiers; None, value 0, is what an unset field holds.
/// </summary>
public enum PopupNames
{
    None = 0,
    IntroPopup = 1,
}
