using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Another player as the social screens show them: known by their save id, described by their
    /// public save (name, level, Facebook id, help requests) and, for in-game friends, by the
    /// friendship row that links them to the player.
    /// </summary>
    public interface IFollower : CacheManager.IGetPublicSave
    {
        string SaveID { get; }

        /// <summary>
        /// The spa name from the public save; null until the save is attached.
        /// </summary>
        string Name { get; }

        int Level { get; }

        string FacebookID { get; }

        Sprite Avatar { get; set; }

        /// <summary>
        /// The friendship between the player and this follower; null when there is none.
        /// </summary>
        InGameFriendModel InGameFriendData { get; set; }

        bool HasTreatmentHelpRequest { get; }

        bool HasPlantationHelpRequest { get; }

        bool HasEpidemyHelpRequest { get; }

        bool HasAnyHelpRequest { get; }

        Sprite GetFrame();

        void SetSave(PublicSaveModel publicSave);

        PublicSaveModel GetSave();
    }
}
