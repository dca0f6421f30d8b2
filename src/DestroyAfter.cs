/*
 * Destroys its own GameObject time seconds after Start, via a delayed Invoke.
 */
using UnityEngine;

public class DestroyAfter : MonoBehaviour
{
    public float time = 5f;

    void Start() 
    {
        Invoke("Destroy", time);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

}
