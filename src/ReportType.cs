/// <summary>
/// Report kinds earn and spend, stored as 0 and 1.
/// </summary>
public enum ReportType
{
    earn = 0,
    spend = 1,
}
