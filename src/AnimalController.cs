using UnityEngine;

/// <summary>
/// The scene object under which the animals walking about the spa are kept.
/// </summary>
public class AnimalController : MonoBehaviour
{
}
