using UnityEngine;

namespace IsoEngine
{
    /// <summary>
    /// Sits on every map prefab and carries its IsoObjectPrefabData, so the map knows how many
    /// tiles the prefab covers.
    /// </summary>
    public class IsoObjectPrefabController : MonoBehaviour
    {
        public IsoObjectPrefabData prefabData = new IsoObjectPrefabData();
    }
}
