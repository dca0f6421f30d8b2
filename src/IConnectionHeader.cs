/// <summary>
/// Parameters sent with a request to the game's web services: the query string, the database
/// version asked for and the language of the data.
/// </summary>
public interface IConnectionHeader
{
    /// <summary>
    /// The parameters as a query string ("key=value&amp;...").
    /// </summary>
    string Parse();

    int GetVersion();

    /// <summary>
    /// The language code of the request, or null when none was set.
    /// </summary>
    string GetLanguageCode();
}
