using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// A player the game knows by the id of their save: a friend, an invitation, a random proposal
    /// or a liked player. What the screens show comes from the public save attached with SetSave;
    /// until then the follower has no name and level 1.
    /// </summary>
    public class InGameFriend : IFollower
    {
        private readonly string saveID;
        private PublicSaveModel publicSave;
        private Sprite avatar;

        public InGameFriend(string saveID)
        {
            this.saveID = saveID;
        }

        public string SaveID
        {
            get { return saveID; }
        }

        public string Name
        {
            get { return publicSave != null ? publicSave.Name : null; }
        }

        public int Level
        {
            get { return publicSave != null ? publicSave.Level : 1; }
        }

        public string FacebookID
        {
            get { return publicSave != null ? publicSave.FacebookID : null; }
        }

        /// <summary>
        /// The avatar set for this player (their Facebook picture), else the default avatar.
        /// </summary>
        public Sprite Avatar
        {
            get
            {
                if (avatar == null && ResourcesHolder.Get() != null && ResourcesHolder.Get().frameData != null)
                {
                    return ResourcesHolder.Get().frameData.defaultAvatar;
                }
                return avatar;
            }
            set { avatar = value; }
        }

        public InGameFriendModel InGameFriendData { get; set; }

        public bool HasTreatmentHelpRequest
        {
            get { return publicSave != null && publicSave.TreatmentHelpRequest; }
        }

        public bool HasPlantationHelpRequest
        {
            get { return publicSave != null && publicSave.PlantationHelpRequest; }
        }

        public bool HasEpidemyHelpRequest
        {
            get { return publicSave != null && publicSave.EpidemyHelpRequest; }
        }

        public bool HasAnyHelpRequest
        {
            get { return HasTreatmentHelpRequest || HasPlantationHelpRequest || HasEpidemyHelpRequest; }
        }

        public string GetSaveID()
        {
            return saveID;
        }

        /// <summary>
        /// The avatar frame of a player; every player wears the basic frame.
        /// </summary>
        public Sprite GetFrame()
        {
            if (ResourcesHolder.Get() == null || ResourcesHolder.Get().frameData == null)
            {
                return null;
            }
            return ResourcesHolder.Get().frameData.basicFrame;
        }

        public void SetSave(PublicSaveModel publicSave)
        {
            this.publicSave = publicSave;
        }

        public PublicSaveModel GetSave()
        {
            return publicSave;
        }
    }
}
