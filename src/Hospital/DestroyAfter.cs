/*
 * Destroys its own GameObject `time` seconds after Start, scheduled through Invoke.
 */
using UnityEngine;

namespace Hospital
{
    public class DestroyAfter : MonoBehaviour
    {
        public float time = 5f;
        
        private void Start()
        {
            Invoke("Destroy", time);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
