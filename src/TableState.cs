/// <summary>
/// Table states empty, producing and waitingForUser, numbered 0 to 2; empty is the default.
/// </summary>
public enum TableState
{
    empty = 0,
    producing = 1,
    waitingForUser = 2,
}
