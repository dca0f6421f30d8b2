/*
 * A ScriptableObject asset holding one sprite collection per sex, each containing per-race
 * collections, with lookups that select the entry for a sex or for a sex-and-race pair.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CharacterGenerator
{
    public class NewCharacterLookData : ScriptableObject
    {
        public List<SexDependingSprites> sexDependingSpriteses;

        /// <summary>
        /// When several entries share a sex, the last one wins. With no match, a freshly
        /// constructed SexDependingSprites is returned.
        /// </summary>
        public SexDependingSprites GetSexSprites(Sex targetSex)
        {
            SexDependingSprites targetSexDependingSprites = new SexDependingSprites();
            foreach (var sexDependingSprites in sexDependingSpriteses)
            {
                if (sexDependingSprites.sex == targetSex)
                    targetSexDependingSprites = sexDependingSprites;
            }

            return targetSexDependingSprites;
        }

        /// <summary>
        /// Returns the first race match found under any entry of the requested sex. Otherwise it
        /// returns a new empty RaceDependingSprites.
        /// </summary>
        public RaceDependingSprites GetRaceSprites(Race targetRace, Sex targetSex)
        {
            RaceDependingSprites targetRaceDependingSprites = new RaceDependingSprites();

            foreach (SexDependingSprites dependingSprites in sexDependingSpriteses)
            {
                if (dependingSprites.sex == targetSex)
                {
                    foreach (var raceDependingSprite in dependingSprites.raceDependingSpriteses)
                    {
                        if (raceDependingSprite.race == targetRace)
                            return raceDependingSprite;
                    }
                }

            }

            return targetRaceDependingSprites;
        }
    }
}
