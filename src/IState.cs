/// <summary>
/// State contract with enter, exit and update hooks, id-based notifications and saving to a string.
/// </summary>
public interface IState
{
    void OnEnter();
    void OnExit();
    void OnUpdate();
    void Notify(int id, object parameters);
    string SaveToString();
}
