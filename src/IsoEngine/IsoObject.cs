using UnityEngine;

namespace IsoEngine
{
    /// <summary>
    /// One object standing on the iso map: the instance made from a registered prefab, the tiles
    /// it covers and the component (a map building) that owns it. A temporary object is shown but
    /// holds no tiles, as while it is dragged around.
    /// </summary>
    public class IsoObject
    {
        private readonly GameObject gameObject;

        public IsoObject(int objectId, GameObject gameObject, Rectangle rect, MonoBehaviour owner, bool temporary)
        {
            ObjectId = objectId;
            this.gameObject = gameObject;
            Rect = rect;
            Owner = owner;
            IsTemporary = temporary;
        }

        internal int ObjectId { get; private set; }

        internal Rectangle Rect { get; private set; }

        internal MonoBehaviour Owner { get; private set; }

        internal bool IsTemporary { get; private set; }

        public GameObject GetGameObject()
        {
            return gameObject;
        }
    }
}
