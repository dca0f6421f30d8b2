/*
 * Unity component storing one character look data value and two sprites, all public fields.
 */
using UnityEngine;

public class BathrobesPivot : MonoBehaviour
{
    public CharacterGenerator.NewCharacterLookData lookData;

    public Sprite sprite1;
    public Sprite sprite2;
}
