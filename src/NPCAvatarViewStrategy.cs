/*
 * A MonoBehaviour whose Start and Update methods contain no statements.
 */
using UnityEngine;

public class NPCAvatarViewStrategy : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
            
    }
}
