/*
 * A Unity data asset holding a room's name, external room type, renovation cost and time,
 * experience reward and unlock level.
 */
using UnityEngine;

namespace Hospital
{
    public class ExternalRoomInfo : ScriptableObject
    {
        //----------------------------
        // Objects
        //----------------------------
        public string roomName;
        
        public int RenovationCost = 0;
        public ExternalRoomType ExternalRoomType;
        public int RenovatingTimeSeconds = 0;
        public int ExpRecived = 0;
        public int UnlockLvl = 0;
    }
}
