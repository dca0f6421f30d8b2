using System.Collections.Generic;
using IsoEngine;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The reception desk: arriving clients stand in its line of spots (set in the scene), front
    /// spot first, until they are let in.
    /// </summary>
    public class Reception : MonoBehaviour
    {
        [SerializeField]
        private List<IsoObjectPrefabData.SpotData> spots = new List<IsoObjectPrefabData.SpotData>();

        /// <summary>
        /// The free spot right behind the last client in line, or null when the line is full.
        /// </summary>
        public IsoObjectPrefabData.SpotData GetLastFreeSpotInReception()
        {
            if (spots == null)
            {
                return null;
            }
            foreach (IsoObjectPrefabData.SpotData spot in spots)
            {
                if (spot != null && spot.isEmpty)
                {
                    return spot;
                }
            }
            return null;
        }
    }
}
