using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The drawer (build shop) catalogue: every item the player can place, with lookups of the
    /// treatment rooms by type, story character and level, and of items and decorations by tag.
    /// </summary>
    public class DrawerDatabase : ScriptableObject
    {
        public List<ShopRoomInfo> DrawerItems = new List<ShopRoomInfo>();

        /// <summary>
        /// The prefab that fences off ground the player cannot use yet.
        /// </summary>
        public GameObject AreaBlocker;

        /// <summary>
        /// The treatment room of that type, or null when the catalogue has none.
        /// </summary>
        public DiagnosticRoomInfo GetDiagRoomWithType(DiagRoomType type)
        {
            foreach (DiagnosticRoomInfo room in DiagRooms())
            {
                if (room.TypeOfDiagRoom == type)
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>
        /// The treatment room the story character works in, or null.
        /// </summary>
        public DiagnosticRoomInfo GetDiagRoomWithCharacterTag(Story.StoryCharacter.StoryCharacterTag characterTag)
        {
            foreach (DiagnosticRoomInfo room in DiagRooms())
            {
                if (room.StoryCharacter == characterTag)
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>
        /// The level at which the character's treatment room can be built; int.MaxValue when the
        /// character has no room, so such characters sort last.
        /// </summary>
        public int GetDiagRoomLevelUnlocked(Story.StoryCharacter.StoryCharacterTag characterTag)
        {
            DiagnosticRoomInfo room = GetDiagRoomWithCharacterTag(characterTag);
            return room != null ? room.unlockLVL : int.MaxValue;
        }

        /// <summary>
        /// The name term (shop title) of the treatment room of that type, or an empty string.
        /// </summary>
        public string GetDiagRoomNameType(DiagRoomType type)
        {
            DiagnosticRoomInfo room = GetDiagRoomWithType(type);
            return room != null ? room.ShopTitle : string.Empty;
        }

        /// <summary>
        /// The types of every treatment room in the catalogue, each once, in catalogue order.
        /// </summary>
        public List<DiagRoomType> GetAllDiagRooms()
        {
            List<DiagRoomType> types = new List<DiagRoomType>();
            foreach (DiagnosticRoomInfo room in DiagRooms())
            {
                if (!types.Contains(room.TypeOfDiagRoom))
                {
                    types.Add(room.TypeOfDiagRoom);
                }
            }
            return types;
        }

        /// <summary>
        /// The types of the treatment rooms open at that level that serve clients of that gender.
        /// </summary>
        public List<DiagRoomType> GetAllAvailabeDiagRoomsAtLevel(int level, DiagnosticRoomInfo.GenderRoomType gender)
        {
            List<DiagRoomType> types = new List<DiagRoomType>();
            foreach (DiagnosticRoomInfo room in DiagRooms())
            {
                if (room.unlockLVL <= level && room.genderRoomType == gender && !types.Contains(room.TypeOfDiagRoom))
                {
                    types.Add(room.TypeOfDiagRoom);
                }
            }
            return types;
        }

        /// <summary>
        /// The catalogue item with that tag, or null.
        /// </summary>
        public ShopRoomInfo GetObjectInfoWithTag(string tag)
        {
            foreach (ShopRoomInfo item in DrawerItems)
            {
                if (item != null && item.Tag == tag)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The decoration with that tag, or null when the tag is unknown or not a decoration.
        /// </summary>
        public ShopRoomInfo GetDecorationByTag(string tag)
        {
            ShopRoomInfo item = GetObjectInfoWithTag(tag);
            return item is DecorationInfo ? item : null;
        }

        private IEnumerable<DiagnosticRoomInfo> DiagRooms()
        {
            foreach (ShopRoomInfo item in DrawerItems)
            {
                DiagnosticRoomInfo room = item as DiagnosticRoomInfo;
                if (room != null)
                {
                    yield return room;
                }
            }
        }
    }
}
