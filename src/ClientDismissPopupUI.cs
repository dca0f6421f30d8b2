/*
 * Drives the client-dismiss popup view by wiring its close, confirm and cancel buttons to
 * callbacks and showing one customer avatar under a pivot. Each call to SetCustomerAvatar replaces
 * the avatar instance it made before.
 */
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;

public class ClientDismissPopupUI : MonoBehaviour
{
    [SerializeField]
    private Transform customerAvatarPivot;

    [SerializeField]
    private ButtonUI closeButton;

    [SerializeField]
    private ButtonUI confirmButton;

    [SerializeField]
    private ButtonUI cancelButton;

    private GameObject currentCustomerAvatar;


    public void SetCloseButton(UnityAction onClick)
    {
        closeButton.SetButton(onClick);
    }

    public void SetConfirmButton(UnityAction onClick)
    {
        confirmButton.SetOnClickAction(onClick);
    }

    public void SetCancelButton(UnityAction onClick)
    {
        cancelButton.SetOnClickAction(onClick);
    }

    public void SetCustomerAvatar(GameObject customerAvatarPrefab, CustomerAvatarData customerAvatarData)
    {
        // The old avatar is destroyed before the null check, so calling with null arguments clears
        // the avatar without making a new one.
        if (currentCustomerAvatar != null)
        {
            Destroy(currentCustomerAvatar);
        }

        if (customerAvatarPrefab == null || customerAvatarData == null)
        {
            return;
        }

        currentCustomerAvatar = Instantiate(customerAvatarPrefab, customerAvatarPivot);
        // The position and scale are reset so the instance sits at the pivot's origin at unit
        // scale, whatever the prefab's own transform holds.
        currentCustomerAvatar.transform.localPosition = new Vector3(0, 0, 0);
        currentCustomerAvatar.transform.localScale = new Vector3(1, 1, 1);
        // The prefab must carry a CustomerAvatarController; otherwise GetComponent returns null
        // and this line throws.
        currentCustomerAvatar.GetComponent<CustomerAvatarController>().Initialize(customerAvatarData);
    }
}
