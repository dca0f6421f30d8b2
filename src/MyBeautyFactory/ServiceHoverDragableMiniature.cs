/*
 * Drives a draggable customer-portrait miniature. It counts as over target when its rect overlaps
 * targetPanel's rect or, when a room is given, when the room position equals the miniature's map
 * position. Initialize makes it UIController's active tool, stores the callbacks, and gives the
 * base class a drop handler that calls onEnd when over target and onRelease otherwise. OnDisable
 * and OnDestroy clear the active tool and post ServicePortraitClosed with the current over state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SimpleUI;
using Hospital;

namespace MyBeautyFactory {

	public class ServiceHoverDragableMiniature : DraggableMiniature
	{

		[SerializeField] private ServiceCustomerPortraitController customerPortrait;
		Rect dest;
		DiagnosticRoom room;
		RectTransform targetPanel;
		UnityAction onMove;
		UnityAction onRelease;
		UnityAction onOutwith;
		UnityAction onOver;

		public void Initialize(
				DiagnosticRoom room,
				ServiceCustomerPortraitData customerData,
				RectTransform targetPanel,
				UnityAction onEnd = null,
				UnityAction onMove = null,
				UnityAction onRelease = null,
				UnityAction onOutwith = null,
				UnityAction onOver = null)
		{
			UIController.get.ActiveTool = gameObject;
			this.room = room;
			this.targetPanel = targetPanel;
			this.onMove = onMove;
			this.onRelease = onRelease;
			this.onOutwith = onOutwith;
			this.onOver = onOver;

			customerPortrait.Initialize(customerData);

			Initialize(() =>
			{
				if (CheckIsOverState())
				{
					onEnd?.Invoke();
				}
				else
				{
					onRelease?.Invoke();
				}
			});

			Vector3[] corners = new Vector3[4];
			targetPanel.GetWorldCorners(corners);
			// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, so corners
			// 0 and 2 span the rect. The rect is captured once here, so later moves of targetPanel
			// are not tracked.
			dest = new Rect(new Vector2(corners[0].x, corners[0].y), new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y));

			this.room = room;
			this.targetPanel = targetPanel;
			this.onMove = onMove;
			this.onRelease = onRelease;
			this.onOutwith = onOutwith;
			this.onOver = onOver;
			customerPortrait.Initialize(customerData);
			NotificationCenter.Instance.ServicePortraitShowed.Invoke(new BaseNotificationEventArgs(null));
		}

		private void OnDisable()
		{
			UIController.get.ActiveTool = null;
			NotificationCenter.Instance.ServicePortraitClosed.Invoke(new RemoveObstacleHoverEventArgs(CheckIsOverState()));
		}

		private void OnDestroy()
		{
			UIController.get.ActiveTool = null;
			NotificationCenter.Instance.ServicePortraitClosed.Invoke(new RemoveObstacleHoverEventArgs(CheckIsOverState()));
			SoundsController.Instance.PlayPopUp();
		}

		public override bool CheckIsOverState()
		{
			Vector3[] corners = new Vector3[4];
			myRectTransform.GetWorldCorners(corners);
			Rect miniatureRect = new Rect(new Vector2(corners[0].x, corners[0].y), new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y));
			// Rect overlap is checked first; the room position test applies only when there is no
			// overlap.
			if (miniatureRect.Overlaps(dest))
			{
				return true;
			}

			if (room != null)
			{
				return room.position == GetOnMapPosition();
			}

			return false;
		}

		public override void OnMoveState()
		{
			float absDot = Math.Abs(GetDotProduct());
			float dist = GetDist();
			// onMove fires only when the absolute dot product is above 0.5 and the distance is
			// above 20. For example, dot -0.7 at distance 25 fires, while dot 0.3 or distance 15
			// does not.
			if (absDot > 0.5f && dist > 20)
			{
				onMove?.Invoke();
			}
		}

		public override void OnReleaseState()
		{
			onRelease?.Invoke();
		}

		public override void OutwithState()
		{
			onOutwith?.Invoke();
		}

		public override bool OverState()
		{
			onOver?.Invoke();
			return false;
		}
	}
}
