// Stand-in for UnityEngine.SphereCollider (Unity engine): a sphere collider; no physics is simulated.
namespace UnityEngine
{
    public sealed class SphereCollider : Collider
    {
    }
}
