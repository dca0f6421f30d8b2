/*
 * Holds the values for one client-dismiss popup: the three button callbacks and the avatar prefab
 * with its appearance data.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ClientDismissPopupData
    {
        public string infoKey;
        public UnityAction onExitButton;
        public UnityAction onConfirmButton;
        public UnityAction onCancelButton;
        public GameObject customerAvatarPrefab;
        public CustomerAvatarData customerAvatarData;
    }
}
