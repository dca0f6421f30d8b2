/// <summary>
/// Callbacks reporting when a web page starts and finishes, each given a string.
/// </summary>
public interface IWebViewListener
{
    void onPageStarted(string s);
    void onPageFinished(string s);
}
