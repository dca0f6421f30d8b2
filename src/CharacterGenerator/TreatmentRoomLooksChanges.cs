using System;
using Hospital;

namespace CharacterGenerator
{
    /// <summary>
    /// Which parts of a client's look a treatment room changes (CharacterLookDependencies lists
    /// one entry per room).
    /// </summary>
    [Serializable]
    public class TreatmentRoomLooksChanges
    {
        public DiagRoomType treatmentRoom;
        public bool changesHair;
        public bool changesEyes;
        public bool changesLips;
    }
}
