/*
 * Unity asset listing story characters with their prefabs, localization terms and the room service
 * each is tied to. It offers lookups by character tag or by room tag. The tag lookup falls back to
 * defaultCharacter, while the room lookup returns null when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;
using Hospital.Story;
using I2.Loc;

namespace Hospital
{
    public class StoryCharactersDatabase : ScriptableObject
    {
        #region PUBLIC_API

        public List<StoryCharacterInfo> characters;
        public StoryCharacterInfo       defaultCharacter;

        /// <summary>
        /// Linear scan returning the first match, so with duplicate tags the earlier entry wins. An
        /// empty or null list goes straight to defaultCharacter.
        /// </summary>
        public StoryCharacterInfo GetStoryCharacterInfo(StoryCharacter.StoryCharacterTag Tag)
        {
            if (characters != null && characters.Count > 0)
            {
                for (int i = 0; i < characters.Count; i++)
                {
                    if (characters[i].Tag == Tag)
                    {
                        return characters[i];
                    }
                }
            }

            return defaultCharacter;
        }

        public StoryCharacterInfo GetIntroductionCharacterInfo(ShopRoomInfo roomInfo)
        {
            if (characters != null && characters.Count > 0)
            {
                for (int i = 0; i < characters.Count; i++)
                {
                    // Characters without a service are skipped so that reading their Tag does not
                    // throw; roomInfo itself must not be null.
                    if (characters[i].serviceInfo == null) continue;

                    if (characters[i].serviceInfo.Tag == roomInfo.Tag)
                    {
                        return characters[i];
                    }
                }
            }

            return null;
        }

        #endregion

    }

    [System.Serializable]
    public class StoryCharacterInfo
    {
        public GameObject AvatarPrab;
        /// <summary>
        /// These fields hold I2 Localization term keys chosen from a popup in the inspector, not
        /// the displayed text.
        /// </summary>
        [TermsPopup]
        public string     characterNameTerm;
        [TermsPopup]
        public string     introductionAnswerTerm;
        [TermsPopup]
        public string     introductionTextTerm;
        public GameObject MainPrab;
        public ShopRoomInfo serviceInfo;
        public string             StoryTitle;
        public StoryCharacter.StoryCharacterTag Tag;
    }
}
