/*
 * MonoBehaviour with empty Start and Update methods and no state.
 */
using UnityEngine;

public class MastershipContentPopupController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
