/*
 * Keeps one scene-wide ReferenceHolder reachable through the static Get, giving other code a
 * single place to reach the systems set on it in the inspector. Awake registers the first instance
 * and destroys any later duplicate. It then creates the plain-class controllers, which have no
 * MonoBehaviour of their own. Three of those controllers have an OnDestroy hook that is called
 * when the holder is destroyed, and Start runs the friends-data zipping after Awake.
 */
using UnityEngine;
using Hospital;
using SimpleUI;

public class ReferenceHolder : MonoBehaviour
{
    /// <summary>
    /// Holds the registered instance; it is set only in Awake and read only through Get.
    /// </summary>
    static ReferenceHolder holder;

    /// <summary>
    /// Headers group the inspector fields. These references are set in the inspector, except for
    /// the fields Awake replaces with new objects.
    /// </summary>
    [Header("Systems")] public GiftSystem giftSystem;
    public IsoEngine.EngineController engine;
    public ObstacleRotator obstacleRotator;
    public Transform MapElements;

    [Header("Hospital Systems")] public AISpawner DefaultSpawner;
    public ReceptionAISpawner ReceptionSpawner;
    public LobbyAISpawner LobbySpawner;
    public CharacterGenerator.NewCharacterCreator PersonCreator;
    public BeautySpalNameSign BeautySpaNameSign;
    public ParticlesController particleController;
    public ClientController clientController;
    public FloraHelpController floraHelpController;
    public PersonalFriendCodeProvider personalFriendCodeProvider;
    public InGameFriendsRandomProvider inGameFriendsRandomProvider;

    [Header("SpecialObjects and Other")] public ResourcesHolder elements;
    public Pharmacy Pharmacy;
    public Reception Reception;
    public Lobby Lobby;
    public BillboardAd BillboardAd;
    public GiftsMailBoxStandController mailBox;
    public Camera worldUICamera;
    public SaveLoadManager saveLoadManager;
    public IAPFade iapFade;
    public AnimalController animalsController;
    public HospitalCustomizationController customizationController;
    public GiftRewardGeneratorParser giftRewardGeneratorParser;
    public AnimatorChecker iphoneXAnimatorChecker;
    public TreatmentRoomHelpController treatmentRoomHelpController;
    public Hospital.TreatmentRoomHelpRequest.BaseTreatmentHelpAPI treatmentHelpAPI;
    public Hospital.TreatmentRoomHelpRequest.TreatmentHelpNotificationCenter treatmentHelpNotificationCenter;
    public TreatmentRoomHelpProviderController treatmentRoomHelpProviderController;
    public MyBeautyFactory.LootBox.LootBoxManager lootBoxManager;
    public InGameFriendsProvider inGameFriendsProvider;
    public GameObject snow;
    public Hospital.Story.StoryDatabaseProvider storyDatabaseProvider;
    public DynamicQuestProvider dynamicQuestProvider;
    public Hospital.Story.StoryController storyController;
    public ClientWaveController clientWaveController;
    public IAPShopController IAPShopController;
    public NewlyUnlockedManager newlyUnlockedManager;
    public Hospital.AdGuyModule.AdGuyOfferController adGuyOfferController;
    public UnlockableStaticFeaturesController unlockableStaticsController;
    public NextWaveAdController nextWaveAdController;
    public MyBeautyFactory.FogController fogController;
    public BoatsController boatsController;
    public ConciergeServiceController conciergeServiceController;


    /// <summary>
    /// With isNullcheck false, calling this before any Awake has registered an instance throws
    /// IsoException. Pass true to get null instead and test for it.
    /// </summary>
    public static ReferenceHolder Get(bool isNullcheck = false)
    {
        if (!isNullcheck && holder == null)
            throw new IsoEngine.IsoException(
                "Fatal Failure of Reference Holder system. Delete your project and start again :v ");
        return holder;
    }

    public void Awake() //Called on initialize of the object, see the prefab object
    {
        if (holder != null && holder != this)
        {
            Debug.LogWarning("Multiple instances of ReferenceHolder were found!");
            // Unity destroys the object at the end of the frame, so the rest of Awake still runs
            // on the duplicate. Its OnDestroy later shuts down the duplicate's own controllers,
            // not the registered ones.
            Destroy(gameObject); //Prevent having multiple instances
        }
        else
        {
            holder = this; //This is the real instance
        }
        // These assignments replace any values set in the inspector for these fields.
        storyDatabaseProvider = new Hospital.Story.StoryDatabaseProvider();
        dynamicQuestProvider = new DynamicQuestProvider();
        storyController = new Hospital.Story.StoryController();
        personalFriendCodeProvider = new PersonalFriendCodeProvider();
        inGameFriendsProvider = new InGameFriendsProvider();
        inGameFriendsRandomProvider = new InGameFriendsRandomProvider();
        // Runs before the three controllers below are recreated, so any instances these fields
        // already hold get OnDestroy before being overwritten.
        DestroyNoMonoControllers();
        clientWaveController = new ClientWaveController();
        adGuyOfferController = new Hospital.AdGuyModule.AdGuyOfferController();
        unlockableStaticsController = new UnlockableStaticFeaturesController();
        conciergeServiceController = new ConciergeServiceController();
    }

    private void OnDestroy()
    {
        DestroyNoMonoControllers();
    }

    /// <summary>
    /// Only these three controllers get OnDestroy; the other objects created in Awake are not
    /// called here. The null checks let this run while the fields are still empty.
    /// </summary>
    private void DestroyNoMonoControllers()
    {
        if (adGuyOfferController != null)
        {
            adGuyOfferController.OnDestroy();
        }

        if (clientWaveController != null)
        {
            clientWaveController.OnDestroy();
        }

        if (conciergeServiceController != null)
        {
            conciergeServiceController.OnDestroy();
        }
    }

    public void Start()
    {
        // Intialize is called before ZipFbInGameFriends, and both run once per holder, after its
        // Awake.
        FriendsDataZipper.Intialize();
        FriendsDataZipper.ZipFbInGameFriends();
    }
}
