using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hospital
{
    /// <summary>
    /// Production (Medicine Production Machine) draggable miniature component.
    /// </summary>
    public class ProductionDraggableMiniature : DraggableMiniature
    {
        float destinationsSizeIncreaserAdder = 50f;

        Rect dest;
        MedicineProductionMachine room;
        MedicineRef medicine;
        List<Rect> destinations;
        Rect ScrollRectArea;
        ScrollRect parentScrollRect;
        float scrollRectAreaHeightShrinkerFactor = 0.4f;

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        void OnDisable()
        {
            UIController.Get.ActiveTool = null;
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        void OnDestroy()
        {
            UIController.Get.ActiveTool = null;
        }

        /// <summary>
        /// Initialize the specified room, parentScrollRect, targetPanel, panel, medicine and oneEnd.
        /// </summary>
        /// <param name="room">Room.</param>
        /// <param name="parentScrollRect">Parent scroll rec.</param>
        /// <param name="targetPanel">Target panel.</param>
        /// <param name="panel">Panel.</param>
        /// <param name="medicine">Medicine.</param>
        /// <param name="oneEnd">One end.</param>
        public void Initialize(MedicineProductionMachine room, ScrollRect parentScrollRect, RectTransform targetPanel, RectTransform panel, MedicineRef medicine, SimpleUI.OnEvent oneEnd = null)
        {
            // Cleared again in OnDisable and OnDestroy, so the tool is registered only while this
            // miniature exists and is active.
            UIController.Get.ActiveTool = gameObject;

            Initialize(oneEnd);

            this.room = room;
            this.medicine = medicine;
            this.parentScrollRect = parentScrollRect;
            GetComponent<Image>().sprite = ResourcesHolder.Get().GetSpriteForCure(medicine);

            // The list is reused when Initialize runs again, so it is emptied instead of being
            // reallocated.
            if (destinations == null)
            {
                destinations = new List<Rect>();
            }
            else
            {
                destinations.Clear();
            }

            Vector3[] corners = new Vector3[4];
            targetPanel.GetWorldCorners(corners);
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0
            // and 2 are opposite. For example, (10,20) and (110,70) give a rect at (10,20) sized
            // 100x50.
            dest = new Rect(new Vector2(corners[0].x , corners[0].y), new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y));

            if (parentScrollRect != null)
            {
                Vector3[] scrollCorners = new Vector3[4];
                ((RectTransform)parentScrollRect.transform).GetWorldCorners(scrollCorners);
                ScrollRectArea = new Rect(new Vector2(scrollCorners[0].x, scrollCorners[0].y), new Vector2(scrollCorners[2].x - scrollCorners[0].x, scrollCorners[2].y - scrollCorners[0].y));
            }
        }

        /// <summary>
        /// Checks the is over state.
        /// </summary>
        public override bool CheckIsOverState()
        {
            Vector3[] corners = new Vector3[4];
            myRectTransform.GetWorldCorners(corners);

            if (new Rect(new Vector2(corners[0].x, corners[0].y), new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y)).Overlaps(dest))
            {
                return true;
            }

            // Also counts as over when the room's position matches the miniature's map position,
            // even without overlapping the panel.
            return room != null && room.position == GetOnMapPosition();
        }

        /// <summary>
        /// Actions when an item is over its destination rect transform area 
        /// </summary>
        /// <returns>The state.</returns>
        public override bool OverState()
        {
            if (room != null && medicine != null)
            {
                room.ShowMedicineInQueue(medicine);
            }

            return false;
        }

        /// <summary>
        /// Actions when an item is removed from its destination rect transform area 
        /// </summary>
        public override void OutwithState()
        {
            if (room != null)
            {
                room.HideMedicineInQueue();

                Vector3[] corners = new Vector3[4];
                myRectTransform.GetWorldCorners(corners);

                // The strip starts at the top-left corner and keeps 60% of the height: a height of
                // 100 gives 60 with the 0.4 factor.
                Rect scrollRectArea = new Rect(new Vector2(corners[1].x, corners[1].y),
                    new Vector2(corners[2].x - corners[1].x,
                        (corners[1].y - corners[0].y) - (corners[1].y - corners[0].y) * (scrollRectAreaHeightShrinkerFactor)));

                if(!scrollRectArea.Overlaps(ScrollRectArea)) {
                    if (parentScrollRect != null) {
                        // The parent list jumps back to its start when the strip is outside
                        // ScrollRectArea.
                        parentScrollRect.horizontalNormalizedPosition = 0f;
                    }
                }
            }
        }

        /// <summary>
        /// Actions when an item is released over its destination rect transform area 
        /// </summary>
        public override void OnReleaseState()
        {
            if (room != null && medicine != null)
            {
                room.AddMedicineToQueue(medicine);
                NotificationCenter.Instance.DraggableMiniatureClosed.Invoke(new BaseNotificationEventArgs());
            }

            // This runs even when nothing is added, so scrolling that OnMoveState turned off is
            // always restored on release.
            if (parentScrollRect != null)
            {
                parentScrollRect.horizontal = true;
            }
        }

        /// <summary>
        /// Actions when an item is moved in all area 
        /// </summary>
        public override void OnMoveState()
        {
            Vector3[] corners = new Vector3[4];
            myRectTransform.GetWorldCorners(corners);

            Rect scrollRectArea = new Rect(new Vector2(corners[1].x, corners[1].y),
                new Vector2(corners[2].x - corners[1].x,
                    (corners[1].y - corners[0].y) - (corners[1].y - corners[0].y) * (scrollRectAreaHeightShrinkerFactor)));

            // Outside ScrollRectArea the parent list cannot scroll horizontally. Scrolling is
            // allowed again once the strip overlaps it.
            if (!scrollRectArea.Overlaps(ScrollRectArea))
            {
                if (parentScrollRect != null)
                {
                    parentScrollRect.horizontal = false;
                }
            }
            else
            {
                // Enable horizontal swipe for previous scroll rect.
                if (parentScrollRect != null)
                {
                    parentScrollRect.horizontal = true;
                }
            }
        }
    }
}
