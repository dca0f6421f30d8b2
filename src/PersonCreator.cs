/*
 * Empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;

public class PersonCreator : MonoBehaviour
{
    
}
