/*
 * A Unity component that only exposes an inspector-filled array of Transforms and has no logic of
 * its own.
 */
using UnityEngine;

public class CollectablesPositions : MonoBehaviour
{
    public Transform[] positions;
}
