/*
 * Asset that maps each locked feature to a title key and a description key by scanning a
 * serialized list. The first matching entry wins, and a feature with no entry yields an empty
 * string.
 */
using System.Collections.Generic;
using UnityEngine;
using MyBeautyFactory;

namespace MireTra
{
    public class LockedFeatureTitleDataBase : ScriptableObject
    {
        /// <summary>
        /// Order matters only when a feature appears more than once.
        /// </summary>
        [SerializeField] private List<LockedFeatureTitleMaper> titleMaper;
        
        public string GetTitleKey(LockedFeature lockedFeature) 
        {
            foreach (var maper in titleMaper)
            {
                if (maper.lockedFeature == lockedFeature)
                {
                    return maper.lockedFeatureNameKey;
                }
            }

            return string.Empty;
        }
        
        public string GetDescriptionKey(LockedFeature lockedFeature) 
        {
            foreach (var maper in titleMaper)
            {
                if (maper.lockedFeature == lockedFeature)
                {
                    return maper.lockedFeatureDescriptionKey;
                }
            }

            return string.Empty;
        }
    }
}
