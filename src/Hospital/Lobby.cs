using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The lobby where clients of the treatment rooms wait; the lobby spawner works in it.
    /// </summary>
    public class Lobby : MonoBehaviour
    {
    }
}
