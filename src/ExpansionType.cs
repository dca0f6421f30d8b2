/// <summary>
/// The kind of ground a purchasable map expansion opens.
/// </summary>
public enum ExpansionType
{
    Land,
    Water,
    Other
}
