// Stand-in for UnityEngine.AudioClip (Unity engine): a named sound; no samples are kept.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
