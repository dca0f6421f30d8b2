/// <summary>
/// Holds the current state of a small state machine. Setting State leaves the old state
/// (OnExit) and enters the new one (OnEnter), so a state may hand over to another from inside
/// its own OnEnter or Notify.
/// </summary>
public class StateManager
{
    private IState state;

    public IState State
    {
        get
        {
            return state;
        }
        set
        {
            if (state != null)
            {
                state.OnExit();
            }

            state = value;

            if (state != null)
            {
                state.OnEnter();
            }
        }
    }
}
