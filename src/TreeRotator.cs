/*
 * Rocks a list of objects around their z axis by evaluating a curve over a looping timer, with x
 * and y held at fixed values. Each instance picks its cycle length at random between its minimum
 * and maximum when it starts. The timer wraps after the cycle plus a `cooldown` fraction of it.
 * Entries that have become null are dropped from the list during `Update`.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreeRotator : MonoBehaviour
{
    [SerializeField]
    protected List<GameObject> _trees;
    [SerializeField]
    protected float MaxAnimationTimeLength;
    [SerializeField]
    protected float MinAnimationTimeLength;
    [SerializeField]
    protected float animationTimeLengthInSeconds = 1f;
    [SerializeField]
    protected AnimationCurve ac;
    [SerializeField]
    protected float cooldown;
    [SerializeField]
    protected float xRotationVal;
    [SerializeField]
    protected float yRotationVal;
    protected float animationPos = 0f;

    void Start()
    {
        SetInitial();
    }

    private void SetInitial()
    {
        if (MinAnimationTimeLength<0)
        {
            MinAnimationTimeLength = 0;
        }
        // The minimum is clamped to 0 first, so the picked length is never negative.
        animationTimeLengthInSeconds = UnityEngine.Random.Range(MinAnimationTimeLength, MaxAnimationTimeLength);
    }


    void Update()
    {
        animationPos += Time.deltaTime;
        // `cor` is the normalized cycle position. For example, with length 2 and cooldown 0.5, the
        // timer resets after it passes 3 seconds, and for `cor` between 1 and 1.5 the curve is
        // evaluated past 1.
        var cor = animationPos / animationTimeLengthInSeconds;
        if (cor > 1 + cooldown)
        {
            animationPos = 0;
        }
        if (_trees == null)
        {
            return;
        }
        for (int i = 0; i < _trees.Count; i++)
        {
            if (_trees[i]!=null)
            {
                _trees[i].transform.localRotation = Quaternion.Euler(xRotationVal, yRotationVal, ac.Evaluate(cor));
            }
            else
            {
                // Objects that have been destroyed are removed from the list.
                _trees.RemoveAt(i);
            }
        }
    }
}
