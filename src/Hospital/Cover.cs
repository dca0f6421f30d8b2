/*
 * Save data for a cover room: base room info plus a list of spawned objects. Each spawned object
 * holds a grid position, a rotation, a tag and a settings string that is empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Hospital;
using MovementEffects;
using IsoEngine;

namespace Hospital
{

    public class CoverInfo : BaseRoomInfo
    {

        public List<CoverSpawnInfo> SpawnedObjects;
    }

    [System.Serializable]
    public class CoverSpawnInfo
    {
        public Vector2i pos;
        public Rotation rot;
        public string tag;
        public string settings = string.Empty;
    }

}
