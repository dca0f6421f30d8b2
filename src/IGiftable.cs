/*
 * An abstract component contract for objects that report two positions and play an item-added
 * animation.
 */
using UnityEngine;

public abstract class IGiftable : MonoBehaviour
{
    public abstract Vector3 GetPosition();
    public abstract Vector3 GetTransformPosition();
    public abstract void RunItemAddedAnimation();
}
