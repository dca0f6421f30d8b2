/*
 * Defines the spawner's two states on top of a base whose methods do nothing. The generating state
 * waits until a server-time stamp passes and then hands over to the ready state. The ready state
 * spawns coins and waits for a Collecting notice, which starts a new generating cycle. Each state
 * writes its own status token when saving, and each answers Dragging by leaving a timestamp on the
 * decoration.
 */
using UnityEngine;

namespace Hospital
{
    public class ResourceSpawnerDecorationBaseState : IState
    {
        protected ResourceSpawnerDecoration parentObject;
        protected ResourceSpawnerDecorationInfo info;

        public ResourceSpawnerDecorationBaseState(ResourceSpawnerDecoration parentObject, ResourceSpawnerDecorationInfo info)
        {
            this.parentObject = parentObject;
            this.info = info;
        }

        public virtual void OnEnter()
        {

        }

        public virtual void OnExit()
        {

        }

        public virtual void OnUpdate()
        {

        }

        public virtual string SaveToString()
        {
            return string.Empty;
        }

        public virtual void Notify(int id, object parameters)
        {

        }
    }

    public class ResourceSpawnerDecorationGeneratingState : ResourceSpawnerDecorationBaseState
    {
        /// <summary>
        /// Server time at which this state turns ready; it is compared directly with
        /// ServerTime.getTime.
        /// </summary>
        int spawnTime;

        public ResourceSpawnerDecorationGeneratingState(ResourceSpawnerDecoration parentObject, ResourceSpawnerDecorationInfo info, int spawnTime) : base(parentObject, info)
        {
            this.spawnTime = spawnTime;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            parentObject.SwitchAnimation(true);

        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // The fill is the share of the interval already elapsed: with spawnTime 1000, time 940
            // and an interval of 120, 1 - 60/120 gives 0.5.
            parentObject.SetBadgeProperFillRate(1-(float)(spawnTime - ServerTime.getTime())/info.intervalCollectables);

            // Once the stamp has passed, the decoration switches to a ready state that will spawn
            // coins, and the badge fill is reset to 0.
            if (spawnTime < ServerTime.getTime())
            {
                parentObject.SetResourceSpawnerDecorationState(new ResourceSpawnerDecorationReadyToCollectState(parentObject, info, false));
                parentObject.SetBadgeProperFillRate(0);
            }
        }

        public override string SaveToString()
        {
            // Written as 'Generating;spawnTime', the two fields that LoadFromString parses.
            return string.Format("{0};{1}", ResourceSpawnerStatus.Generating.ToString(), spawnTime);
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);

            // parameters is cast to SpawnerNotifications whatever the id, so callers must pass
            // that enum.
            SpawnerNotifications notification = (SpawnerNotifications)parameters;

            switch (notification)
            {
                case SpawnerNotifications.Dragging:
                    // Keeps the remaining wait across a move, because the same spawnTime comes
                    // back through AddToMap.
                    parentObject.SetTempTime(spawnTime);
                    break;
            }
        }
    }

    public class ResourceSpawnerDecorationReadyToCollectState : ResourceSpawnerDecorationBaseState
    {
        /// <summary>
        /// True when restored from a save; in that case no coins are created on entry.
        /// </summary>
        private bool _isFromSave;

        public ResourceSpawnerDecorationReadyToCollectState(ResourceSpawnerDecoration parentObject, ResourceSpawnerDecorationInfo info, bool isFromSave) : base(parentObject, info)
        {
            _isFromSave = isFromSave;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            if(!_isFromSave)
                parentObject.CreateCollectables();

            parentObject.SwitchAnimation(false);
            BadgeNotificationCenter.onBadgeRefreshDemand();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override string SaveToString()
        {
            return ResourceSpawnerStatus.ReadyToCollect.ToString();
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);

            SpawnerNotifications notification = (SpawnerNotifications)parameters;

            switch (notification)
            {
                case SpawnerNotifications.Dragging:
                    // A moved ready spawner stores the current time, so the generating state
                    // rebuilt on placement is already overdue and turns ready again.
                    parentObject.SetTempTime((int)ServerTime.getTime());
                    break;
                case SpawnerNotifications.Collecting:
                    parentObject.HandleCollecting();
                    // Starts collecting, then a full interval from now: at time 5000 with an
                    // interval of 300, the next spawn is at 5300.
                    parentObject.SetResourceSpawnerDecorationState(new ResourceSpawnerDecorationGeneratingState(parentObject, info, (int)ServerTime.getTime() + info.intervalCollectables));
                    break;
            }
        }
    }
}
