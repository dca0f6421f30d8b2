using System;
using System.Collections.Generic;
using IsoEngine;

/// <summary>
/// A staff character's walk inside a room: the room's tag and the tiles it walks through.
/// </summary>
[Serializable]
public class RoomCharacterInfo
{
    public string roomTag;
    public List<Vector2i> path = new List<Vector2i>();
}
