/*
 * A component that only stores a public GameObject reference, settable in the inspector.
 */
using UnityEngine;

public class CustomEndEvents : MonoBehaviour
{

    public GameObject _animatorGameObject;

    
}
