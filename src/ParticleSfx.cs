/*
 * Plays a sound once per particle burst: while the attached system is alive, the sound at
 * soundIndex starts if it is idle and isPlayable is set, then the flag clears until the system
 * dies.
 */
using UnityEngine;

public class ParticleSfx : MonoBehaviour {

    public bool isPlayable;
    ParticleSystem par;
    public int soundIndex;
	
    void Start()
    {
        par = GetComponent<ParticleSystem>();
               
    }

	// Update is called once per frame
	void Update () {
        if (par.IsAlive())
        {
            PlayParticleSfx();
        }
        else
        {
            isPlayable = true;
        }
       
	}

    private void PlayParticleSfx()
    {
        if(!SoundsController.Instance.Sounds[soundIndex].isPlaying && isPlayable)
        {
            SoundsController.Instance.PlayAnySound(soundIndex);
            isPlayable = false;
        }
    }
}
