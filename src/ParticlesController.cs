using UnityEngine;

/// <summary>
/// The scene object under which the map's particle effects are kept.
/// </summary>
public class ParticlesController : MonoBehaviour
{
}
