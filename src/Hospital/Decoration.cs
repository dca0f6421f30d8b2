using Hospital.Story.Actions;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// A decoration: placed from the shop or from storage, it stands ready at once and can be put
    /// back into storage. Income stations build on it and build for the time their unlock config
    /// gives.
    /// </summary>
    public class Decoration : RotatableObject
    {
        /// <summary>
        /// A decoration needs no building: it works as soon as it is placed.
        /// </summary>
        public override void StartBuilding()
        {
            state = State.working;
            if (isoObj == null)
            {
                AddToMap(true);
            }
            SendNotificationToStoryBackend(StoryAction.StoryActionType.BUILD);
            NotificationCenter.Instance.DecoBuilded.Invoke(new DummyRemovedEventArgs(this));
        }

        /// <summary>
        /// Builds an income station for the unlock time its config gives.
        /// </summary>
        protected void StartBuildingSpawner()
        {
            EnforceStartBuildingWithTime(GetBuildTimeSeconds());
        }

        protected override int GetBuildTimeSeconds()
        {
            if (this is ResourceSpawnerDecoration)
            {
                ReferenceHolder holder = ReferenceHolder.Get(true);
                if (holder != null && holder.unlockableStaticsController != null)
                {
                    int time = holder.unlockableStaticsController.GetIncomesBuildTime(Tag);
                    return time == int.MaxValue ? base.GetBuildTimeSeconds() : time;
                }
            }
            return base.GetBuildTimeSeconds();
        }

        /// <summary>
        /// A tap on a decoration plays its sound and gives it a little hop.
        /// </summary>
        protected override void OnClickWorking()
        {
            base.OnClickWorking();
            StartCoroutine(Hop());
        }

        private System.Collections.IEnumerator Hop()
        {
            Transform target = GetActualGameObject().transform;
            Vector3 start = target.localScale;
            float time = 0f;
            const float duration = 0.15f;
            while (time < duration)
            {
                time += Time.deltaTime;
                target.localScale = Vector3.Lerp(start, start * 1.1f, time / duration);
                yield return null;
            }
            time = 0f;
            while (time < duration)
            {
                time += Time.deltaTime;
                target.localScale = Vector3.Lerp(start * 1.1f, start, time / duration);
                yield return null;
            }
            target.localScale = start;
        }

        protected override StoryAction.StoryActionSubject GetStoryActionSubject()
        {
            return this is ResourceSpawnerDecoration ? StoryAction.StoryActionSubject.INCOME_STATION : StoryAction.StoryActionSubject.DECORATION;
        }
    }
}
