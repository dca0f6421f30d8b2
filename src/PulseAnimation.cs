/*
 * Drives obj's local scale, or otherwise its local position, from the curve ac sampled at elapsed
 * time divided by animationTimeLengthInSeconds, restarting after one length plus cooldown.
 */
using UnityEngine;

public class PulseAnimation : MonoBehaviour
{
    public GameObject obj;
    public AnimationCurve ac;
    public float cooldown;
    public bool animatePosition;
    public bool onlyX;
    private float animationPos;
    public float animationTimeLengthInSeconds = 1f;
    public bool animateScale = true;
    public bool looping = true;

    void Start()
    {
    }

    void Update()
    {
        if (animateScale)
        {
            animationPos += Time.deltaTime;
            float time = animationPos / animationTimeLengthInSeconds;
            // The reset happens after time is computed, so this frame still samples the old time.
            // With length 1 and cooldown 0.5 the cycle restarts once 1.5 seconds have passed, and
            // the last 0.5 seconds sample the curve past 1.
            if (looping && time > 1f + cooldown)
            {
                animationPos = 0f;
            }
            obj.transform.localScale = new Vector3(ac.Evaluate(time), ac.Evaluate(time), 1f);
        }
        else if (animatePosition)
        {
            animationPos += Time.deltaTime;
            float time = animationPos / animationTimeLengthInSeconds;
            // The position branch restarts whether or not looping is set.
            if (time > 1f + cooldown)
            {
                animationPos = 0f;
            }
            if (onlyX)
            {
                obj.transform.localPosition = new Vector3(ac.Evaluate(time), obj.transform.localPosition.y, obj.transform.localPosition.z);
            }
            else
            {
                obj.transform.localPosition = new Vector3(ac.Evaluate(time), ac.Evaluate(time), 1f);
            }
        }
    }
}
