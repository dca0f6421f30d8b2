/*
 * Shop data for a removable decoration: an obstacle type, a prefab reference and a tree-rotator
 * flag.
 */
using IsoEngine;
using UnityEngine;

namespace Hospital
{
    public class RemovableDecorationInfo : ShopRoomInfo
    {
        [SerializeField]
        public IsoObjectPrefabData spawneObjectWhenRemoved;

        public ObstacleType removeType;
        public bool shoulBeHandledByTreeRotator = false;
    }
}
