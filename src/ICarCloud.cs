/// <summary>
/// A cloud a street car carries (a friend's avatar, the invitation to connect): shown when the
/// car brings it, hidden when the car leaves or it was used.
/// </summary>
public interface ICarCloud
{
    void Show();

    void Hide();
}
