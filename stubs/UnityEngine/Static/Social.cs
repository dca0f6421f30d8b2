// Stand-in for UnityEngine.Social (Unity engine): the platform's social service, with a local user who is not signed in.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
        }
    }
}
