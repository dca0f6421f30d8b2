/*
 * A rotatable object whose StartBuilding skips construction and sets the state straight to
 * working.
 */
namespace Hospital
{
    public class RotatableWithoutBuilding : RotatableObject
    {
        public override void StartBuilding()
        {
            state = State.working;
        }
    }
}
