// Stand-in for UnityEngine.AndroidJavaClass (Unity engine): a Java class handle with no Java VM behind it.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
