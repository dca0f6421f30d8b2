// Stand-in for MovementEffects.Segment (More Effective Coroutines, old free version): the frame phase a coroutine runs in.
namespace MovementEffects
{
    public enum Segment
    {
        Update,
        LateUpdate
    }
}
