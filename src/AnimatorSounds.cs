/*
 * Forwards play and stop requests for a sound index to the shared SoundsController instance.
 */
using UnityEngine;

public class AnimatorSounds : MonoBehaviour {

	void Start () {
	
	}

    public void PlaySound(int index)
    {
        SoundsController.Instance.PlayAnySound(index);
    }

    public void StopSound(int index)
    {
        SoundsController.Instance.StopAnySound(index);
    }
}
