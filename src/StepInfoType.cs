/// <summary>
/// Step presentation kinds; INTERACTION aliases FullScreenPopup, so both equal 0 and compare as
/// equal.
/// </summary>
public enum StepInfoType
{
    FullScreenPopup = 0,
    InGamePopup = 1,
    TutorialAnimation = 2,
    None = 3,
    Newspaper = 4,
    Infographic = 5,
    FullscreenDialog = 6,
    INTERACTION = FullScreenPopup,
}
