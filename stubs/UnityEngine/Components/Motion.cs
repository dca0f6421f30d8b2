// Stand-in for UnityEngine.Motion (Unity engine): base of what an animator state can play.
namespace UnityEngine
{
    public class Motion : Object
    {
    }
}
