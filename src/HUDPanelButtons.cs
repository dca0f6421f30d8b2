/// <summary>
/// The buttons of the HUD, named in tutorial conditions that lock them and in the panels that keep
/// some of them visible.
/// </summary>
public enum HUDPanelButtons
{
    SetttingsButton,
    FriendsButton,
    SoftCurrency,
    HardCurrency,
    LevelButton,
    Shop
}
