/*
 * Builds rotatable map objects as new GameObjects, each given a capsule collider, an event trigger
 * and a component of the same runtime type as the prefab info's roomController. Each object is
 * then initialized either from placement arguments or from a '$'-separated save string whose first
 * field is the prefab tag. Prefab info is looked up through HospitalAreasMapController.Map, so the
 * map must be ready before these calls. Of these methods, only the tag-based overload calls
 * AddRotatableObject itself. Temporary expandable objects are instantiated from the north prefab,
 * tinted grey, and can later be rebuilt as regular objects from their stored save string.
 */
using IsoEngine;
using Rotation = Hospital.Rotation;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hospital
{
    public class RotatableObjectGenerator
    {
        /// <summary>
        /// Places an object at a tile, in working state and facing east unless told otherwise, and
        /// passes false for both trailing Initialize flags. Tile x,y maps to world x,z at height 0,
        /// so (3,5) gives (3,0,5).
        /// </summary>
        public static RotatableObject CreateRotatableObject(string tag, Vector2i position, Rotation rotation = Rotation.East, RotatableObject.State state = RotatableObject.State.working)
        {
            Rotations info = HospitalAreasMapController.Map.GetPrefabInfo(tag);
            var newGameObject = new GameObject("Rotatable Object")
            {
                transform =
                {
                    position = new Vector3(position.x, 0, position.y)
                }
            };
            newGameObject.AddComponent<CapsuleCollider>();
            newGameObject.AddComponent<EventTrigger>();
            RotatableObject infosController = info.infos.roomController;
            // The component added is the concrete subclass of the roomController template, so
            // GetComponent<RotatableObject> below finds it through inheritance.
            var myType = infosController.GetType();
            newGameObject.AddComponent(myType);
            RotatableObject rotatableObject = newGameObject.GetComponent<RotatableObject>();
            rotatableObject.Initialize(info, position, rotation, state, false, false);
            HospitalAreasMapController.Map.AddRotatableObject(rotatableObject);
            return rotatableObject;
        }

        /// <summary>
        /// Takes the prefab info directly, starts in fresh state, passes true and
        /// addWithoutValidation to Initialize, and leaves map registration to the caller or to
        /// Initialize.
        /// </summary>
        public static RotatableObject CreateRotatableObject(int x, int y, Rotations info, Rotation defaultRotation = Rotation.North, bool addWithoutValidation = false)
        {
            var newGameObject = new GameObject("Rotatable Object")
            {
                transform =
                {
                    position = new Vector3(x, 0, y)
                }
            };
            newGameObject.AddComponent<CapsuleCollider>();
            newGameObject.AddComponent<EventTrigger>();
            RotatableObject infosController = info.infos.roomController;
            var myType = infosController.GetType();
            newGameObject.AddComponent(myType);
            RotatableObject rotatableObject = newGameObject.GetComponent<RotatableObject>();
            rotatableObject.Initialize(info, new Vector2i(x,y), defaultRotation, RotatableObject.State.fresh, true, addWithoutValidation);
            return rotatableObject;
        }

        /// <summary>
        /// Restores an object from a save string: strings[0] is the tag and strings[1] goes to
        /// InitializeFromSave along with timePassed. A known tag with no '$' in the save leaves
        /// strings[1] out of range and throws.
        /// </summary>
        public static RotatableObject CreateRotatableObject(string save, float timePassed)
        {
            var newGameObject = new GameObject("Rotatable Object")
            {
                transform =
                {
                    position = Vector3.zero
                }
            };
            newGameObject.AddComponent<CapsuleCollider>();
            newGameObject.AddComponent<EventTrigger>();
            string[] strings = save.Split('$');
            Rotations info = HospitalAreasMapController.Map.GetPrefabInfo(strings[0]);
            if (info != null)
            {
                RotatableObject infosController = info.infos.roomController;
                var myType = infosController.GetType();
                newGameObject.AddComponent(myType);
                RotatableObject rotatableObject = newGameObject.GetComponent<RotatableObject>();
                rotatableObject.InitializeFromSave(strings[1], info, timePassed);
                return rotatableObject;
            }
            // Reached only for an unknown tag, where the fallback needs the drawer database, so a
            // missing map or database is fatal.
            if (HospitalAreasMapController.Map == null || HospitalAreasMapController.Map.drawerDatabase == null)
            {
                throw new IsoException("Fatal failure - drawerDatabase is null !");
            }
            RotatableObject rotatableBase = HospitalAreasMapController.Map.drawerDatabase.AreaBlocker.GetComponent<RotatableObject>(); // get some rotatable object comp
            // The fallback is a bare Decoration that holds only the tag, with no prefab info or
            // initialization.
            newGameObject.AddComponent<Decoration>();
            RotatableObject rotatableDecoration = newGameObject.GetComponent<RotatableObject>();
            rotatableDecoration.SetTag(strings[0]);
            // Outside visiting mode the unloadable object is logged and sent to storage with
            // ToStored(true). While visiting it is returned as is.
            if (!VisitingController.Instance.IsVisiting)
            {
                Debug.LogError("can't load object with name: " + rotatableDecoration + " so i put it in stored object list");
                rotatableDecoration.ToStored(true);
                return rotatableDecoration;
            }
            return rotatableDecoration;
        }

        /// <summary>
        /// Returns null when the save is empty, its tag is unknown or the prefab data is missing.
        /// The object ID for north-facing working state is used only to read the tile size.
        /// </summary>
        public static TemporaryExpandableRotatableObject CreateTemporaryExpandableRotatableObject(string save)
        {
            if (!string.IsNullOrEmpty(save))
            {
                string[] strings = save.Split('$');
                Rotations info = HospitalAreasMapController.Map.GetPrefabInfo(strings[0]);
                if (info != null)
                {
                    int objId = HospitalAreasMapController.Map.GetObjID(info, Rotation.North, RotatableObject.State.working);
                    IsoObjectPrefabData prefabData = ReferenceHolder.Get(false).engine.objects[objId].GetComponent<IsoObjectPrefabController>().prefabData;
                    if (prefabData != null)
                    {
                        var cachedObjRef = Object.Instantiate(info.infos.NorthPrefab);
                        cachedObjRef.AddComponent<CapsuleCollider>();
                        cachedObjRef.AddComponent<EventTrigger>();
                        cachedObjRef.AddComponent(typeof(TemporaryExpandableRotatableObject));
                        // The collider gets a radius of 0.75 and is centred 2 units above the
                        // object's origin.
                        var characterController = cachedObjRef.GetComponent<CapsuleCollider>();
                        characterController.radius = .75f;
                        characterController.center = new Vector3(0, 2f, 0);
                        TemporaryExpandableRotatableObject tempExpandRotObj = cachedObjRef.GetComponent<TemporaryExpandableRotatableObject>();
                        // The footprint comes from the prefab data, so a 2x3 prefab passes (2,3).
                        tempExpandRotObj.InitializeFromSave(save, info, 
                            new Vector2i(prefabData.tilesX, prefabData.tilesY));
                        // The world position is set after initialization because it comes from the
                        // parsed save.
                        cachedObjRef.transform.position = new Vector3(tempExpandRotObj.Position.x, 0, tempExpandRotObj.Position.y);
                        cachedObjRef.DisableVisualEnlargements();
                        // A grey tint of 0.75 on each channel marks the object as temporary.
                        cachedObjRef.Colorize(new Color(0.75f, 0.75f, 0.75f));
                        return tempExpandRotObj;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds a regular object from the temporary object's ObjectStrData with zero elapsed
        /// time. Returns null for null input or an unknown tag, and leaves the temporary object in
        /// place.
        /// </summary>
        public static RotatableObject CreateRotatableObjectFromTemporaryExpandableRotatableObject(TemporaryExpandableRotatableObject tempExpandRotObj)
        {
            if (tempExpandRotObj != null)
            {
                var newGameObject = new GameObject("Rotatable Object")
                {
                    transform =
                    {
                        position = Vector3.zero
                    }
                };
                newGameObject.AddComponent<CapsuleCollider>();
                newGameObject.AddComponent<EventTrigger>();
                string[] strings = tempExpandRotObj.ObjectStrData.Split('$');
                Rotations info = HospitalAreasMapController.Map.GetPrefabInfo(strings[0]);
                if (info != null)
                {
                    RotatableObject infosController = info.infos.roomController;
                    var myType = infosController.GetType();
                    newGameObject.AddComponent(myType);
                    RotatableObject rotatableObject = newGameObject.GetComponent<RotatableObject>();
                    rotatableObject.InitializeFromSave(strings[1], info, 0f);
                    return rotatableObject;
                }
            }
            return null;
        }
    }
}
