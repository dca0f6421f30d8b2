/*
 * Drives one plant's visuals: its sprite, animator triggers, help sign, the TYFloat object and a
 * player badge. ShowPlayerHelpBadge stores the player data and draws the badge right away. It
 * draws it again the next time the in-game friends list changes. The badge uses either the default
 * avatar with the frame saved for SaveID, or Facebook data.
 */
using TMPro;
using UnityEngine;

public class Flora : MonoBehaviour
{
    [SerializeField] private ParticleSystem cultivationParticles;
    private string FacebookID;
    private string HospitalName;
    private int Level;
    [SerializeField] private SpriteRenderer Plant;
    [SerializeField] private Animator plantAnimator;

    [SerializeField] public Hospital.PlantationPlayerBadge plantationPlayerBadge;

    [SerializeField] private Transform PlantT;
    private string SaveID;
    [SerializeField] private ParticleSystem seedParticles;
    [SerializeField] private Transform SignT;
    [SerializeField] private GameObject TYFloat;

    public bool IsPlantAnimatorActive
    {
        get { return plantAnimator.isActiveAndEnabled; }
    }

    public void SetPlantSprite(Sprite plant)
    {
        Plant.sprite = plant;
    }

    public void ActivePlantImage(bool isOn)
    {
        Plant.enabled = isOn;
    }

    public void SetHelpState(bool isActive)
    {
        SignT.gameObject.SetActive(isActive);
    }

    public bool IsHelpBadgeVisible()
    {
        return SignT.gameObject.activeSelf;
    }

    public void SetFloat(bool isActive)
    {
        TYFloat.SetActive(isActive);
    }

    public void ShowPlayerHelpBadge(string HospitalName, int Level, string FacebookID, string SaveID)
    {
        this.HospitalName = HospitalName;
        this.Level = Level;
        this.FacebookID = FacebookID;
        this.SaveID = SaveID;

        // Each call draws the badge now and adds one handler. AfterFriendsGet removes that handler
        // on its first run, so each call adds exactly one later redraw.
        ShowPlayerHelpBadgeAfterGetFriends();
        Hospital.InGameFriendsProvider.OnInGameFriendsChange += AfterFriendsGet;
    }

    private void AfterFriendsGet()
    {
        Hospital.InGameFriendsProvider.OnInGameFriendsChange -= AfterFriendsGet;
        ShowPlayerHelpBadgeAfterGetFriends();
    }

    public void ShowPlayerHelpBadgeAfterGetFriends()
    {
        // A plant with no badge assigned skips all badge work, here and in HidePlayerHelpBadge.
        if(plantationPlayerBadge == null) return;
        // Without a Facebook ID or a connected account, the badge shows the hospital name, level,
        // default avatar and the frame looked up by SaveID. Otherwise only the level is set here,
        // and LoadFacebookData fills in the rest.
        if (string.IsNullOrEmpty(this.FacebookID) || !Hospital.AccountManager.Instance.IsFacebookConnected)
        {
            plantationPlayerBadge.gameObject.SetActive(true);
            plantationPlayerBadge.SetLogin(this.HospitalName);
            plantationPlayerBadge.SetLevel(this.Level);
            plantationPlayerBadge.SetDefaultAvatar();
            plantationPlayerBadge.SetAvatarFrame(AvatarDataProvider.GetFrame(this.SaveID));
        }
        else
        {
            plantationPlayerBadge.gameObject.SetActive(true);
            plantationPlayerBadge.SetLevel(this.Level);
            plantationPlayerBadge.LoadFacebookData(this.FacebookID);
        }
    }

    public void HidePlayerHelpBadge()
    {
        if(plantationPlayerBadge == null) return;
        plantationPlayerBadge.gameObject.SetActive(false);
    }

    public void SetPlantAnimator(string trigger)
    {
        plantAnimator.SetTrigger(trigger);
    }
}
