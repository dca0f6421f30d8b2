/// <summary>
/// Where one treatment of a client's beauty pack stands: still to be done (Diagnose), waiting
/// in or taken by the treatment room (InQueue), or done (Healed). None answers for a treatment
/// the pack does not hold.
/// </summary>
public enum DiagnoseStage
{
    None,
    Diagnose,
    InQueue,
    Healed
}
