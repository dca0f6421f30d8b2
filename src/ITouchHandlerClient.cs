/// <summary>
/// Callback contract for objects that react to drag and pointer-down events.
/// </summary>
public interface ITouchHandlerClient
{
    void OnDragHandler();
    void OnPointerDownHandler();
}
