using UnityEngine;
using IsoEngine;

namespace Hospital
{
    /// <summary>
    /// Class defines informations about hospital expand, which can be saved to file.
    /// </summary>
    [System.Serializable]
    public class ExpandableExportData
    {
        /// <summary>
        /// Only the ID is stored; position and size are carried by ExpandableImportData.
        /// </summary>
        public int expandableID;
    }

    [System.Serializable]
    public class ExpandableImportData
    {
        public Vector2i position;
        public Vector2i size;
    }
}
