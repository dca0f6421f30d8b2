using UnityEngine;

public class CabController : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] GameObject parent;

    /// <summary>
    /// Raises the cab drive-in notification with empty event args.
    /// </summary>
    public void OnDriveIn()
    {
        NotificationCenter.Instance.OnCabDriveIn.Invoke(new BaseNotificationEventArgs());
    }

    public void DriveOut()
    {
        animator.SetTrigger("drive_out");
    }

    /// <summary>
    /// Destroys the parent object, which takes this cab with it.
    /// </summary>
    public void _onDestroy()
    {
        Destroy(parent.gameObject);
    }
}
