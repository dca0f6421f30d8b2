using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Brings a save written by an older version of the game to the current format: each upgrade
    /// step whose target version is above the save's version runs, in order, and the save then
    /// carries the current version.
    /// </summary>
    public static class SaveUpgrader
    {
        /// <summary>
        /// The upgrade steps by the version they produce, in ascending order.
        /// </summary>
        private static readonly List<KeyValuePair<int, Func<IUpgradeUseCase>>> steps = new List<KeyValuePair<int, Func<IUpgradeUseCase>>>()
        {
            new KeyValuePair<int, Func<IUpgradeUseCase>>(25, () => new UpgradeUseCase_25()),
            new KeyValuePair<int, Func<IUpgradeUseCase>>(27, () => new UpgradeUseCase_27()),
            new KeyValuePair<int, Func<IUpgradeUseCase>>(30, () => new UpgradeUseCase_30()),
            new KeyValuePair<int, Func<IUpgradeUseCase>>(31, () => new UpgradeUseCase_31()),
            new KeyValuePair<int, Func<IUpgradeUseCase>>(32, () => new UpgradeUseCase_32()),
            new KeyValuePair<int, Func<IUpgradeUseCase>>(34, () => new UpgradeUseCase_34()),
        };

        /// <summary>
        /// The version a save written now carries: the target of the last upgrade step.
        /// </summary>
        public static int CurrentVersion
        {
            get { return steps[steps.Count - 1].Key; }
        }

        /// <summary>
        /// Runs the steps the save still needs; visitingPurpose tells the steps the save is only
        /// shown (a visit), not played. Returns the upgraded save.
        /// </summary>
        public static Save Upgrade(Save save, bool visitingPurpose)
        {
            if (save == null)
            {
                return null;
            }
            foreach (KeyValuePair<int, Func<IUpgradeUseCase>> step in steps)
            {
                if (save.GameVersion >= step.Key)
                {
                    continue;
                }
                Debug.Log(string.Format("Upgrading save {0} from version {1} to {2}", save.ID, save.GameVersion, step.Key));
                save = step.Value().Upgrade(save, visitingPurpose);
                save.GameVersion = step.Key;
            }
            return save;
        }
    }
}
