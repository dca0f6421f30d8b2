/*
 * Lets other code show or hide a serialized reward image object on this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommunityButton : MonoBehaviour
{
    [SerializeField] 
    private GameObject rewardImage;

    public void SetRewardImageActive(bool setActive)
    {
        rewardImage.SetActive(setActive);
    }
}
