// Stand-in for UnityEngine.Collider (Unity engine): a collider's on/off switch; no physics is simulated.
namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>Colliders are Components with their own switch, not Behaviours.</summary>
        public bool enabled { get; set; } = true;
    }
}
