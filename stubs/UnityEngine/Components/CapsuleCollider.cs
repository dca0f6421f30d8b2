// Stand-in for UnityEngine.CapsuleCollider (Unity engine): the capsule's shape; no physics is simulated.
namespace UnityEngine
{
    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;
    }
}
