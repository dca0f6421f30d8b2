// Stand-in for UnityEngine.SocialPlatforms.ILocalUser (Unity engine): the signed-in state of the local player.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
