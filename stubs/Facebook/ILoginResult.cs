// Stand-in for Facebook.Unity.ILoginResult (Facebook SDK for Unity): the result handed to a login callback.
namespace Facebook.Unity
{
    public interface ILoginResult
    {
        AccessToken AccessToken { get; }

        bool Cancelled { get; }

        string Error { get; }
    }
}
