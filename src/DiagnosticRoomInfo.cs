using Hospital;
using Hospital.SmallTalks;
using UnityEngine;

/// <summary>
/// Shop info of a treatment (service) room: the treatment it gives, its symbols, the story
/// character who works there with that character's small talk, and which clients it serves.
/// </summary>
public class DiagnosticRoomInfo : ShopRoomInfo
{
    /// <summary>
    /// Which clients a room serves.
    /// </summary>
    public enum GenderRoomType
    {
        Female,
        Male
    }

    public DiagRoomType TypeOfDiagRoom;
    public GenderRoomType genderRoomType;

    public Sprite roomGfxSymbol;
    public Sprite roomGfxSymbolForQuests;

    public Hospital.Story.StoryCharacter.StoryCharacterTag StoryCharacter;
    public SmallTalkTag SmallTalkTag;

    /// <summary>
    /// Clients that can wait for this room at the start; more slots are bought with diamonds.
    /// </summary>
    public int startQueueSize = 1;
}
