using System.Collections.Generic;
using IsoEngine;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// A character that walks the map. GoTo finds a way over the free tiles (tiles no object
    /// stands on, besides the ones of the objects it leaves and heads for) and the character then
    /// walks it on the frame loop, tile by tile, at WALK_SPEED tiles a second; position is the
    /// tile it last stood on. When it reaches the target, OnFinishedMoving runs.
    /// </summary>
    public class BasePatientAI : MonoBehaviour
    {
        /// <summary>
        /// Tiles a character walks in a second.
        /// </summary>
        protected const float WALK_SPEED = 2f;

        /// <summary>
        /// How far around the start and the target the way may wander, in tiles.
        /// </summary>
        private const int PATH_SEARCH_MARGIN = 12;

        public Vector2i position;

        private readonly LinkedList<Vector2i> path = new LinkedList<Vector2i>();
        private bool isMoving;
        private bool facingRight = true;
        private BaseCharacterInfo baseCharacterInfo;

        public BaseCharacterInfo BaseCharacterInfo
        {
            get
            {
                if (baseCharacterInfo == null)
                {
                    baseCharacterInfo = GetComponent<BaseCharacterInfo>();
                }
                return baseCharacterInfo;
            }
        }

        /// <summary>
        /// True while the character walks a way.
        /// </summary>
        public bool IsMoving
        {
            get { return isMoving; }
        }

        /// <summary>
        /// Starts a walk to the tile.
        /// </summary>
        public virtual void GoTo(Vector2i destination, PathType pathType)
        {
            path.Clear();
            foreach (Vector2i tile in FindPath(position, destination))
            {
                path.AddLast(tile);
            }
            // A character already on the tile ends its walk on the next frame, like any other.
            isMoving = true;
            PlayWalk();
        }

        /// <summary>
        /// The character stops where it is: on the tile it stood on last.
        /// </summary>
        public void StopMovement()
        {
            isMoving = false;
            transform.position = TileToWorld(position);
        }

        /// <summary>
        /// Forgets the rest of the way.
        /// </summary>
        public void abortPath()
        {
            path.Clear();
            isMoving = false;
        }

        /// <summary>
        /// Sets the tile the character stands on without moving its model.
        /// </summary>
        public void SetPosition(Vector2i tile)
        {
            position = tile;
        }

        /// <summary>
        /// Puts the character on the tile at once; a walk under way is dropped.
        /// </summary>
        public virtual void TeleportTo(Vector2i tile)
        {
            abortPath();
            position = tile;
            transform.position = TileToWorld(tile);
        }

        /// <summary>
        /// Turns the character: its back or its face to the viewer, and to the right or the left
        /// (the model is mirrored for the left).
        /// </summary>
        public void SetAnimationDirection(bool back, bool right)
        {
            facingRight = right;
            Vector3 scale = transform.localScale;
            float width = Mathf.Abs(scale.x) > 0 ? Mathf.Abs(scale.x) : 1f;
            transform.localScale = new Vector3(right ? width : -width, scale.y, scale.z);
            Animator animator = GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.SetBool("Back", back);
            }
        }

        /// <summary>
        /// Removes the character from the map.
        /// </summary>
        public virtual void IsoDestroy()
        {
            abortPath();
            Destroy(gameObject);
        }

        protected virtual void Update()
        {
            if (!isMoving)
            {
                return;
            }
            float step = WALK_SPEED * Time.deltaTime;
            while (path.Count > 0 && step > 0f)
            {
                Vector3 target = TileToWorld(path.First.Value);
                Vector3 current = transform.position;
                float distance = Vector3.Distance(current, target);
                if (distance > 0.0001f)
                {
                    bool right = target.x - current.x + (current.z - target.z) >= 0f;
                    if (right != facingRight)
                    {
                        SetAnimationDirection(target.z > current.z, right);
                    }
                }
                if (distance <= step)
                {
                    transform.position = target;
                    position = path.First.Value;
                    path.RemoveFirst();
                    step -= distance;
                }
                else
                {
                    transform.position = Vector3.MoveTowards(current, target, step);
                    step = 0f;
                }
            }
            if (path.Count == 0)
            {
                FinishMoving();
            }
        }

        /// <summary>
        /// Runs when the character reached the end of its way.
        /// </summary>
        protected virtual void OnFinishedMoving()
        {
        }

        /// <summary>
        /// Plays the walk; the AI of a client plays it on its own animator.
        /// </summary>
        protected virtual void PlayWalk()
        {
        }

        private void FinishMoving()
        {
            isMoving = false;
            OnFinishedMoving();
        }

        protected static Vector3 TileToWorld(Vector2i tile)
        {
            return new Vector3(tile.x, 0f, tile.y);
        }

        /// <summary>
        /// A shortest way over free tiles (four neighbours), the start left out; a straight line
        /// when no free way exists within the search area.
        /// </summary>
        private static List<Vector2i> FindPath(Vector2i from, Vector2i to)
        {
            List<Vector2i> result = new List<Vector2i>();
            if (from == to)
            {
                return result;
            }

            RotatableObject startOwner = RotatableObject.map.GetOwner(from);
            RotatableObject targetOwner = RotatableObject.map.GetOwner(to);
            int minX = Mathf.Min(from.x, to.x) - PATH_SEARCH_MARGIN;
            int maxX = Mathf.Max(from.x, to.x) + PATH_SEARCH_MARGIN;
            int minY = Mathf.Min(from.y, to.y) - PATH_SEARCH_MARGIN;
            int maxY = Mathf.Max(from.y, to.y) + PATH_SEARCH_MARGIN;

            Dictionary<Vector2i, Vector2i> cameFrom = new Dictionary<Vector2i, Vector2i>();
            Dictionary<Vector2i, bool> free = new Dictionary<Vector2i, bool>();
            Queue<Vector2i> open = new Queue<Vector2i>();
            open.Enqueue(from);
            cameFrom[from] = from;
            Vector2i[] steps = { new Vector2i(1, 0), new Vector2i(-1, 0), new Vector2i(0, 1), new Vector2i(0, -1) };
            bool found = false;
            while (open.Count > 0 && !found)
            {
                Vector2i tile = open.Dequeue();
                foreach (Vector2i step in steps)
                {
                    Vector2i next = tile + step;
                    if (next.x < minX || next.x > maxX || next.y < minY || next.y > maxY || cameFrom.ContainsKey(next))
                    {
                        continue;
                    }
                    if (next != to && !IsFree(next, startOwner, targetOwner, free))
                    {
                        continue;
                    }
                    cameFrom[next] = tile;
                    if (next == to)
                    {
                        found = true;
                        break;
                    }
                    open.Enqueue(next);
                }
            }

            if (found)
            {
                for (Vector2i tile = to; tile != from; tile = cameFrom[tile])
                {
                    result.Add(tile);
                }
                result.Reverse();
                return result;
            }

            // No free way: straight over the tiles between.
            Vector2i current = from;
            while (current != to)
            {
                if (current.x != to.x)
                {
                    current.x += current.x < to.x ? 1 : -1;
                }
                else
                {
                    current.y += current.y < to.y ? 1 : -1;
                }
                result.Add(current);
            }
            return result;
        }

        private static bool IsFree(Vector2i tile, RotatableObject startOwner, RotatableObject targetOwner, Dictionary<Vector2i, bool> known)
        {
            bool free;
            if (!known.TryGetValue(tile, out free))
            {
                RotatableObject owner = RotatableObject.map.GetOwner(tile);
                free = owner == null || owner == startOwner || owner == targetOwner;
                known[tile] = free;
            }
            return free;
        }
    }
}
