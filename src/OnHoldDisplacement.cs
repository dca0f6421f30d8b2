/*
 * Sets a target transform's local scale to one of two inspector-set values when ToDefaultScale or
 * ToOnHoldScale is called.
 */
using UnityEngine;

public class OnHoldDisplacement : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private Vector3 defaultScale = new Vector3(1,1,1);
    [SerializeField] private Vector3 onHoldScale = new Vector3(0.7f,0.7f,0.7f);
    
    
    private void OnEnable()
    {
        // With no target assigned, the component scales its own transform; this check runs each
        // time the component is enabled.
        if (target == null)
        {
            target = transform;
        }
    }

    public void ToDefaultScale()
    {
        target.localScale = defaultScale;
    }

    public void ToOnHoldScale()
    {
        target.localScale = onHoldScale;
    }
}
