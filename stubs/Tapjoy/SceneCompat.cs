// Stand-in for TapjoyUnity.Internal.UnityCompat.SceneCompat (Tapjoy SDK): a copy of a scene's identity taken when it was made.
namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path)
        {
            Scene = scene;
            IsValid = isValid;
            BuildIndex = buildIndex;
            Name = name;
            Path = path;
        }

        public object Scene { get; private set; }

        public bool IsValid { get; private set; }

        public int BuildIndex { get; private set; }

        public string Name { get; private set; }

        public string Path { get; private set; }
    }
}
