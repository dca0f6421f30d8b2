/*
 * Forwards a call to the serialized AdGuy so it checks its animation.
 */
using UnityEngine;

using Hospital;

public class TriggerAnimationOnAnimGuy : MonoBehaviour
{

    [SerializeField]
    AdGuy adGuy;

    public void TriggerAnimationInAdGuy()
    {
        adGuy.CheckAnimation();
    }



}
