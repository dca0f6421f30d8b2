/*
 * Represents an obstacle-removal tool being dragged over the map as a UI miniature. Initialize
 * marks it as the UI's active tool and keeps the decoration and callbacks. It picks either the ad
 * sprite or the tool's cure sprite, then announces that the tool is shown. CheckIsOverState tests
 * whether the miniature sits on the decoration's map position, and OverState removes that
 * decoration, passing on the ad flag. When the object is disabled or destroyed it announces the
 * tool closed, carrying the hover result at that moment.
 */
using MyBeautyFactory;
using UnityEngine;

namespace Hospital
{
    public class ObstacleDraggableMiniature :
        DraggableMiniature
    {
        private SimpleUI.OnEvent onGet;
        private SimpleUI.OnEvent onEnd;
        private RectTransform panel;
        private RemovableDecoration removableDecoration;

        [Header("Images")] [SerializeField] private UnityEngine.UI.Image toolImage;

        private Vector3 tooltipPosition;
        private ObstacleType type;
        private bool RemovingWithAd = false;


        private void OnDisable()
        {
            // Unity runs OnDisable before OnDestroy when an active object is destroyed, so both
            // notifications are sent in that case.
            NotificationCenter.Instance.RemoveObstacleDraggableToolClosed.Invoke(new RemoveObstacleHoverEventArgs(CheckIsOverState()));
        }

        private void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObstacleDraggableToolClosed.Invoke(new RemoveObstacleHoverEventArgs(CheckIsOverState()));

        }

        public void Initialize(RemovableDecoration removableDecoration, ObstacleType toolType, RectTransform panel,
            SimpleUI.OnEvent onEnd = null, SimpleUI.OnEvent onGet = null, bool isRemovedWithAd = false)
        {
            UIController.get.ActiveTool = gameObject;
            Initialize(onEnd);
            this.onGet = onGet;
            RemovingWithAd = isRemovedWithAd;
            this.onEnd = onEnd;
            this.removableDecoration = removableDecoration;
            type = toolType;
            toolImage.sprite = isRemovedWithAd?ResourcesHolder.Get().RemoveForAdSprite : ResourcesHolder.Get().GetSpriteForCure(SpecialItemsHelper.GetObstacleRemovalTool(toolType));
            
            NotificationCenter.Instance.RemoveObstacleDraggableToolShowed.Invoke(new BaseNotificationEventArgs(null));
        }
        

        public override bool CheckIsOverState()
        {
            // Without a decoration the check returns false instead of dereferencing null.
            return removableDecoration != null && removableDecoration.position == GetOnMapPosition();
        }

        public override void OnMoveState()
        {
        }

        public override void OnReleaseState()
        {
        }

        public override void OutwithState()
        {
        }

        public override bool OverState()
        {
            ToolTipController.Instance.HideToolTip();

            removableDecoration.Remove(RemovingWithAd);
            

            return true;
        }
    }
}
