/*
 * Shows a hover for a removable decoration. Static Open first checks a tutorial condition. It then
 * creates one shared instance from the UIController prefab if none exists, initializes it with the
 * decoration and raises HoverOpened. Initialize stores the decoration, runs the base setup and
 * destroys the elements from the previous opening through SetLayout. It then builds a removal-tool
 * element for the obstacle's remove type, plus an ad element when CheckAdAvailability allows one.
 * The tool field keeps the last element built, which BlinkHoverElement and GetRemoveElement read.
 */
using System;
using Hospital;

using SimpleUI;
using UnityEngine;
using I2.Loc;
using MireTra;

namespace Hospital
{
	/// <summary>
	/// This class inherit from ProductionHover.
	/// </summary>
	public class RemoveObstacleHover : ProductionHover
	{
		/// <summary>
		/// One shared instance, created on the first successful Open and reused afterwards;
		/// GetActive reads it.
		/// </summary>
		private static RemoveObstacleHover hover;

		#region Public fields

		[SerializeField]
		protected GameObject removableHoverElementPrefab;

		#endregion

		#region Private fields

		private RemovableDecoration removableObject;

		#endregion

		#region Public methods

		#region Inherited

		[Header("Prefabs")] [SerializeField]
		protected GameObject removableToolPrefab;

		/// <summary>
		/// Holds the element instantiated last, so when the ad element is added this refers to the
		/// ad element rather than the regular tool.
		/// </summary>
		private GameObject tool;

		/// <Summary>
		/// This function populates the hover with the items
		/// </Summary>
		protected void Initialize(RemovableDecoration removableObject, Action OnClose)
		{
			// Stored first because InstantiateRemoveHoverElement passes this field to every
			// element it creates.
			this.removableObject = removableObject;
			base.Initialize(removableObject, OnClose);
			SetLayout();
			ItemHover.gameObject.SetActive(true);

			// The cast requires the decoration's room info to be a RemovableDecorationInfo; any
			// other type throws InvalidCastException.
			InitializeTool(((RemovableDecorationInfo)removableObject.GetRoomInfo()).removeType, spotArea.transform);
		}

		#endregion

		public static RemoveObstacleHover Open(RemovableDecoration machine, Action OnClose = null)
		{
			// Returns null without opening when the tutorial condition fails, so callers must
			// handle a null result.
			if (!TutorialConditions_MBF.IsFulfilled(new ShowHoverTutorialCondition(HoverType.RemoveObstacle)))
			{
				return null;
			}

			if (hover == null)
			{
				GameObject resourceBubble = Instantiate(UIController.get.removeObstacleHover);
				hover = resourceBubble.GetComponent<RemoveObstacleHover>();
			}

			hover.Initialize(machine, OnClose);

			NotificationCenter.Instance.HoverOpened.Invoke(new HoverNotificationEventArgs(HoverType.RemoveObstacle));

			return hover;
		}

		/// <summary>
		/// The close function close the item hover
		/// </summary>
		public override void Close()
		{
			base.Close();

			NotificationCenter.Instance.HoverClosed.Invoke(new HoverNotificationEventArgs(HoverType.RemoveObstacle));
		}

		/// <Summary>
		/// Instantiates the hover element for the removal tool and, when a rewarded ad
		/// is available, the hover element that removes the obstacle by watching an ad.
		/// </Summary>
		private void InitializeTool(ObstacleType toolType, Transform parent)
		{
			InstantiateRemoveHoverElement(toolType, parent, false);
			if (CheckAdAvailability())
			{
			    // Adds the ad element when the player has no tools, or has some and
			    // AlgorithmHolder allows both; e.g. count 0 adds it, count 3 with the flag false
			    // does not.
			    if((AlgorithmHolder.IsRewardToolsShowAlongWithRegular() && GameState.Get().GetCureCount(toolType.GetObstacleRemovalTool()) > 0)
	                                  || GameState.Get().GetCureCount(toolType.GetObstacleRemovalTool()) <= 0)
	                InstantiateRemoveHoverElement(toolType, parent, true);
			}
		}

		/// <Summary>
		/// This function instantiates a remove hover element and adds it to the given parent.
		/// </Summary>
		private void InstantiateRemoveHoverElement(ObstacleType toolType, Transform parent, bool isForAd)
		{
			tool = Instantiate(removableHoverElementPrefab);
			tool.GetComponent<RemoveHoverElement>().Initialize(removableObject, removableToolPrefab, toolType, isForAd);
			tool.transform.position = Vector3.zero;
			tool.transform.SetParent(parent);
			tool.transform.localScale = Vector3.one;
			tool.transform.SetAsLastSibling();
			tool.SetActive(true);
			// Listed here so the next SetLayout call destroys this element.
			slotAreaObjects.Add(tool.gameObject);
		}

		/// <summary>
		/// Gets the active remove obstacle hover.
		/// </summary>
		public static RemoveObstacleHover GetActive()
		{
			// Requires that Open has created the instance at least once, since hover is
			// dereferenced directly.
			return (hover.gameObject.activeSelf ? hover : null);
		}

		protected override void SetLayout()
		{
			for (int i = 0; i < slotAreaObjects.Count; i++)
			{
				Destroy(slotAreaObjects[i].gameObject);
			}
		}

		public void BlinkHoverElement(bool blink)
		{
	        if (blink == false)
	            TutorialUIController_MBF.Instance.StopBlinking();
	        else
	        {
		        if (tool == null)
			        return;
	            // Scales the tool image to 1.15 while blinking; with no element built, blinking is
	            // skipped, but stopping always runs.
	            TutorialUIController_MBF.Instance.BlinkImage(tool.GetComponent<RemoveHoverElement>().GetToolImage(), 1.15f, true, 0);
	        }
		}

		public RemoveHoverElement GetRemoveElement()
		{
			return tool.GetComponent<RemoveHoverElement>();
		}

		public bool CheckAdAvailability()
		{
			// All three must hold: player level at or above the ad unlock level, a rewarded
			// obstacle ad available, and its daily limit not yet reached.
			return GameState.Get().actualLevel >= AlgorithmHolder.GetUnlockLevelForAd() && AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_obstacle) && !AdsController.instance.IsAdOnDailyLimit(AdsController.AdType.rewarded_ad_obstacle);
		}

		/// <summary>
		/// Performs no setup for this hover.
		/// </summary>
		protected override void Setup()
		{
		}

		#region Inherited

		/// <summary>
		/// This hover does no diamond speed-up.
		/// </summary>
		public override void SpeedUpWithDiamonds()
		{
		}
		#endregion
		#endregion
	}
}
