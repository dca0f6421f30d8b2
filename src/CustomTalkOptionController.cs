using UnityEngine;

/// <summary>
/// Nothing here references this component, and both of its methods are empty.
/// </summary>
public class CustomTalkOptionController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
