using System.Collections.Generic;
using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    /// <summary>
    /// The whole state of one player's spa as it is stored: one row per save id. The map objects of
    /// each area are kept as lists of "tag$state" strings, the other systems as their own save
    /// strings. Lists start empty, so a row written without a list loads with an empty one.
    /// </summary>
    [DynamoDBTable("Saves")]
    public class Save
    {
        [DynamoDBHashKey]
        public string ID;

        /// <summary>
        /// The save format version; a save below SaveLoadController.SAVE_VERSION is upgraded on load.
        /// </summary>
        [DynamoDBProperty]
        public int GameVersion;

        /// <summary>
        /// Server time (seconds) when the save was written.
        /// </summary>
        [DynamoDBProperty]
        public double saveDateTime;

        #region player

        [DynamoDBProperty]
        public string HospitalName;

        [DynamoDBProperty]
        public int Level = 1;

        [DynamoDBProperty]
        public int ExperienceAmount;

        [DynamoDBProperty]
        public int CoinAmount;

        [DynamoDBProperty]
        public int DiamondAmount;

        [DynamoDBProperty]
        public int VoucherAmount;

        /// <summary>
        /// Medicines held, as "key+amount" with key = type * 100 + id.
        /// </summary>
        [DynamoDBProperty]
        public List<string> Elixirs = new List<string>();

        /// <summary>
        /// Objects kept in storage, as "tag/count;tag/count".
        /// </summary>
        [DynamoDBProperty]
        public string StoredItems;

        [DynamoDBProperty]
        public string PersonalFriendCode;

        [DynamoDBProperty]
        public string FacebookID;

        [DynamoDBProperty]
        public List<string> RandomFriendsIds = new List<string>();

        [DynamoDBProperty]
        public int RandomFriendsTimestamp;

        [DynamoDBProperty]
        public double LastFBLoginPopupOpened;

        [DynamoDBProperty]
        public bool NoMoreRemindFBConnection;

        [DynamoDBProperty]
        public bool EverLoggedInFB;

        [DynamoDBProperty]
        public bool FBRewardConnectionClaimed;

        [DynamoDBProperty]
        public int IAPPurchasesCount;

        [DynamoDBProperty]
        public bool IAPBoughtLately;

        [DynamoDBProperty]
        public bool FirstPremiumClientStepCompleted;

        [DynamoDBProperty]
        public bool IsConciergeTutorialCompleted;

        [DynamoDBProperty]
        public bool HomePharmacyVisited;

        [DynamoDBProperty]
        public int SmallTalkCounter;

        [DynamoDBProperty]
        public int HelpsCounter;

        #endregion

        #region map

        [DynamoDBProperty]
        public List<string> FieldObjectsData = new List<string>();

        [DynamoDBProperty]
        public List<string> LobbyObjectsData = new List<string>();

        [DynamoDBProperty]
        public List<string> RelaxSpaceObjectsData = new List<string>();

        [DynamoDBProperty]
        public List<string> MudObjectsData = new List<string>();

        [DynamoDBProperty]
        public List<string> SeaObjectsData = new List<string>();

        [DynamoDBProperty]
        public List<string> OrchardObjectsData = new List<string>();

        [DynamoDBProperty]
        public List<string> UniversalObjectsData = new List<string>();

        [DynamoDBProperty]
        public List<int> UnlockedFieldsAreas = new List<int>();

        /// <summary>
        /// Field areas being unlocked, each in the form HospitalAreasMapController.UnlockingArea parses.
        /// </summary>
        [DynamoDBProperty]
        public List<string> UnlockingFieldsAreas = new List<string>();

        [DynamoDBProperty]
        public List<int> UnlockedOrchardAreas = new List<int>();

        [DynamoDBProperty]
        public List<string> UnRemovedObstacleIds = new List<string>();

        /// <summary>
        /// Whether land expansion is open (set once the bridge is unlocked).
        /// </summary>
        [DynamoDBProperty]
        public bool AreasToBuyAvailable;

        [DynamoDBProperty]
        public int FieldAreasUnlockedDuringUpgrade31;

        [DynamoDBProperty]
        public string LobbyPatients;

        [DynamoDBProperty]
        public string ReceptionPatients;

        #endregion

        #region systems

        [DynamoDBProperty]
        public string LinearTutorialStepTag;

        [DynamoDBProperty]
        public string Story;

        [DynamoDBProperty]
        public string ClientWaves;

        [DynamoDBProperty]
        public string UnlockableFeatures;

        [DynamoDBProperty]
        public string ConciergeService;

        [DynamoDBProperty]
        public string AdGuyOffer;

        [DynamoDBProperty]
        public string CalendarData;

        [DynamoDBProperty]
        public List<string> CalendarConfigKeys = new List<string>();

        [DynamoDBProperty]
        public List<string> CalendarConfigValues = new List<string>();

        [DynamoDBProperty]
        public List<string> TimedOffers = new List<string>();

        [DynamoDBProperty]
        public string TimedOfferBadgeData;

        #endregion
    }
}
