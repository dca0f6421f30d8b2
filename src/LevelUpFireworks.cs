/*
 * Turns on every assigned firework object when fired. Invoke then calls Stop by name five seconds
 * later, which turns them all off again.
 */
using UnityEngine;

public class LevelUpFireworks : MonoBehaviour
{
    public GameObject[] fireworks;

    public void Fire()
    {
        for (int i = 0; i < fireworks.Length; i++)
            fireworks[i].SetActive(true);
        Invoke("Stop", 5);
    }

    void Stop()
    {
        for (int i = 0; i < fireworks.Length; i++)
            fireworks[i].SetActive(false);
    }
}
