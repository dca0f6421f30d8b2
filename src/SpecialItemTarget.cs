/// <summary>
/// Special item targets numbered 0 to 5; None, at 0, is the unset default.
/// </summary>
public enum SpecialItemTarget
{
    None = 0,
    Storage = 1,
    Tank = 2,
    RemovingTools = 3,
    All = 4,
    GlobalEvent = 5,
}
