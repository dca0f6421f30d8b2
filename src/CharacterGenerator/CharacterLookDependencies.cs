/*
 * Asset that holds a list of treatment-room look changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CharacterGenerator
{
    public class CharacterLookDependencies : ScriptableObject
    {
	    public List<TreatmentRoomLooksChanges> looksChanges;
    }
}
