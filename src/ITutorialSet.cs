/// <summary>
/// A tutorial set the controller starts and ends: the linear tutorial or one quest's steps.
/// </summary>
public interface ITutorialSet
{
    void OnStart();
    void OnDestroy();
}
