/*
 * SetLook copies the inspector-assigned look into the character info first, then initializes the
 * body parts manager from that info and refreshes it with the look data.
 */
using UnityEngine;

namespace CharacterGenerator
{
    public class GeneratorTests : MonoBehaviour
    {
        public BaseCharacterInfo baseData;
        public CharacterLook look;
        public NewCharacterLookData lookData;
        public CharacterBodyPartsManager manager;

        public void SetLook()
        {
            baseData.characterLook = look;
            manager.InitializeBasicInfo(baseData);
            manager.RefreshLook(lookData);

        }

        public void SetBathrobe(bool state)
        {
        }

    }
}
