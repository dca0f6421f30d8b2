// Stand-in for UniClipboard (clipboard plugin): the clipboard text is kept in memory.
public static class UniClipboard
{
    static string text = string.Empty;

    public static void SetText(string str)
    {
        text = str ?? string.Empty;
    }

    public static string GetText()
    {
        return text;
    }
}
