/*
 * Lets UI events or other scripts show or hide one serialized target object.
 */
using UnityEngine;

public class GameObjectHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject target;

    public void SetTargetActive(bool setActive)
    {
        target.SetActive(setActive);
    }
}
