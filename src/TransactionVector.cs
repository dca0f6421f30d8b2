/// <summary>
/// Transaction direction IN or OUT, with none at 2 rather than 0, so an unset field reads as IN.
/// </summary>
public enum TransactionVector
{
    IN = 0,
    OUT = 1,
    none = 2,
}
