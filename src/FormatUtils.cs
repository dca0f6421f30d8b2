/// <summary>
/// Separators of the saved text formats.
/// </summary>
public static class FormatUtils
{
    /// <summary>
    /// Separates the fields of a saved client; the first field is the type of its AI component.
    /// </summary>
    public const char LOGS_SEPARATOR = '!';
}
