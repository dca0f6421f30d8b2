// The host's part of the main scene's harbour: the boats that bring relax-hut clients, their clips' events, and where they land clients.
using System;
using System.Collections.Generic;
using System.Reflection;
using Hospital;
using IsoEngine;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The scene holds one boat per boat type under the boats controller, each with its Animator on its own object
    /// (the clips' events call the Boat there), and the reception spawner lists where each boat lands its client.
    /// </summary>
    public static class Harbour
    {
        // Invented (no config holds them): how long the drive-in and drive-out clips run, in seconds.
        const float DriveInSeconds = 3f;
        const float DriveOutSeconds = 3f;

        /// <summary>Puts the boats and the landing spots into a scene whose controller and spawner still lack them.</summary>
        public static void Place(GameObject root)
        {
            const BindingFlags Own = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (BoatsController controller in root.GetComponentsInChildren<BoatsController>(true))
            {
                FieldInfo field = typeof(BoatsController).GetField("boats", Own);
                BoatsController.BoatPrefabData[] boats = (BoatsController.BoatPrefabData[])field.GetValue(controller);
                if (boats != null && boats.Length > 0) continue;
                List<BoatsController.BoatPrefabData> made = new List<BoatsController.BoatPrefabData>();
                foreach (BoatsController.BoatType type in Enum.GetValues(typeof(BoatsController.BoatType)))
                {
                    GameObject boat = new GameObject(type.ToString(), typeof(Boat), typeof(Animator), typeof(ClipEvents));
                    boat.transform.SetParent(controller.transform, false);
                    typeof(Boat).GetField("animator", Own).SetValue(boat.GetComponent<Boat>(), boat.GetComponent<Animator>());
                    typeof(Boat).GetField("boatType", Own).SetValue(boat.GetComponent<Boat>(), type);
                    ClipEvents events = boat.GetComponent<ClipEvents>();
                    events.Add(Boat.DRIVE_IN_TRIGGER, DriveInSeconds, "InvokeEndOfDriveInAction");
                    events.Add(Boat.DRIVE_OUT_TRIGGER, DriveOutSeconds, "InvokeEndOfDriveOutAction");
                    events.Add(Boat.DOCK_TRIGGER, 0f, null);
                    events.Add(Boat.RESET_TRIGGER, 0f, null);
                    made.Add(new BoatsController.BoatPrefabData { boat = boat.GetComponent<Boat>(), boatType = type });
                }
                field.SetValue(controller, made.ToArray());
            }
            foreach (ReceptionAISpawner spawner in root.GetComponentsInChildren<ReceptionAISpawner>(true))
            {
                FieldInfo field = typeof(ReceptionAISpawner).GetField("boatSpawnPositions", Own);
                List<ReceptionAISpawner.BoatSpawnPosition> spots = (List<ReceptionAISpawner.BoatSpawnPosition>)field.GetValue(spawner);
                if (spots != null && spots.Count > 0) continue;
                spots = new List<ReceptionAISpawner.BoatSpawnPosition>();
                // Every boat lands where the tutorial's boat lands its client, and the client heads for the entrance.
                IsoObjectPrefabData.SpotData entrance = TutorialValues_MBF.GetEntranceSpot();
                foreach (BoatsController.BoatType type in Enum.GetValues(typeof(BoatsController.BoatType)))
                {
                    spots.Add(new ReceptionAISpawner.BoatSpawnPosition { boatType = type, spawnPos = TutorialValues_MBF.GetSpawnPos(), destPos = new Vector2i(entrance.x, entrance.y) });
                }
                field.SetValue(spawner, spots);
            }
        }
    }

    /// <summary>
    /// The events of an Animator's clips (Unity's animation events). The Animator stand-in runs no trigger transitions, so
    /// this takes a set trigger as the state machine would (consumed, entering the trigger's state) and, at the end of
    /// that state's clip, sends the clip's event to the object; a state played by name runs its clip the same way.
    /// Entering another state drops the pending event. An animator that starts enters its entry state, whose
    /// behaviours hear it. A clip that turns the object's children on or off (its curves of their active state) does
    /// so as its state is entered.
    /// </summary>
    public class ClipEvents : MonoBehaviour
    {
        [Serializable]
        sealed class Row
        {
            public string trigger;
            public float length;
            public string function;
            public string[] shown;
            public string[] hidden;
        }

        // Serialized (the clips' events are assets), so a copy made by Instantiate takes the rows of its prefab.
        [SerializeField]
        List<Row> rows = new List<Row>();
        Row current;
        float endsAt;
        int seen;

        /// <summary>The state the animator enters when it starts (its controller's default one), or none.</summary>
        public string entry;

        public void Add(string trigger, float length, string function, string[] shown = null, string[] hidden = null)
        {
            rows.Add(new Row { trigger = trigger, length = length, function = function, shown = shown ?? new string[0], hidden = hidden ?? new string[0] });
        }

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(entry)) GetComponent<Animator>().Play(entry, 0, 0f);
        }

        void OnDisable()
        {
            current = null;
            seen = 0;
        }

        void Update()
        {
            Animator animator = GetComponent<Animator>();
            foreach (Row row in rows)
            {
                AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
                bool played = state.fullPathHash != seen && state.shortNameHash == Animator.StringToHash(row.trigger);
                if (!animator.GetBool(row.trigger) && !played) continue;
                animator.ResetTrigger(row.trigger);
                animator.Play(row.trigger);
                foreach (string child in row.shown) transform.Find(child).gameObject.SetActive(true);
                foreach (string child in row.hidden) transform.Find(child).gameObject.SetActive(false);
                current = row;
                endsAt = Time.time + row.length;
            }
            seen = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
            if (current != null && Time.time >= endsAt)
            {
                Row ended = current;
                current = null;
                if (ended.function != null) SendMessage(ended.function);
            }
        }
    }
}
