using UnityEngine;

/// <summary>
/// Scene-wide tuning values of the map's effects: where the healing particles sit over a
/// treated client's head. The scene holds one; Get finds it.
/// </summary>
public class VariableHolder : MonoBehaviour
{
    private static VariableHolder instance;

    public Vector3 healingParticlesOffset;

    public static VariableHolder Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<VariableHolder>();
        }
        return instance;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
