// Stand-in for Facebook.Unity.IAppInviteResult (Facebook SDK for Unity): the result handed to an app-invite callback.
namespace Facebook.Unity
{
    public interface IAppInviteResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }
}
