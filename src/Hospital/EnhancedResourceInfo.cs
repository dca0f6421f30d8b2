/*
 * Medicine entry with a tier number, a list of diagnostic room types it supports, and a
 * description key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    public class EnhancedResourceInfo : MedicineDatabaseEntry
    {
        [SerializeField]
        public int tier;
        public List<DiagRoomType> supportedTreatements = new List<DiagRoomType>();
        public string descriptionKey = string.Empty;

        
    }
}
