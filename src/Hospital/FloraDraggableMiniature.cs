/*
 * Drives the tool a player drags from the flora hover menu onto a plantation machine on the map.
 * Initialize registers the tool as the active tool, passes the end callback to the base draggable,
 * sets the sprite for the tool type and announces that a flora tool is showing. OnDisable and
 * OnDestroy clear the active tool and announce that it closed. Collect and seed act while the tool
 * moves over map positions, whereas renew and help act through OverState once the tool is over the
 * machine. Seeding may charge coins, open the not-enough-resources popup, or replace a tree or
 * garden machine with a newly built one.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using IsoEngine;
using MyBeautyFactory;
using SimpleUI;
using UnityEngine;
using UnityEngine.UI;
using MireTra;

namespace Hospital
{
	public class FloraDraggableMiniature : DraggableMiniature
	{
		/// <summary>
		/// Lets StartSeed run its purchase once per tool instance; it is reset in OnDestroy.
		/// </summary>
		private bool updateSeedState = true;
		private FloraProductionMachine floraMachine;
		private FloraProductionMachineInfo floraInfo;

		[Header("Images")]
		[SerializeField]
		private Image medicineImage;
		private OnEvent onGet;
		private OnEvent onEnd;

		private RectTransform panel;
		private Vector3 tooltipPosition;
		/// <summary>
		/// True until the first successful collect on the source machine; later collects go through
		/// the shared collectable list.
		/// </summary>
		private bool isFirstFlora;
		private FloraToolType type;

		/// <summary>
		/// Static, so it is shared by every flora tool. It is read on each move after the first
		/// collect.
		/// </summary>
		public static List<ICollectable> collectable = new List<ICollectable>();

		/// <summary>
		///     Performs after instance clicked
		/// </summary>
		/// <param name="floraMachine">Flora machine reference</param>
		/// <param name="panel">Panel on which instance is moved</param>
		/// <param name="onEnd">Performs when tool moved off the tile</param>
		/// <param name="onGet">Performs when tool getting off</param>
		public void Initialize(FloraProductionMachine floraMachine, FloraProductionMachineInfo floraInfo, FloraToolType toolType, RectTransform panel, OnEvent onEnd = null, OnEvent onGet = null)
		{
			UIController.get.ActiveTool = gameObject;
			// The base Initialize receives onEnd, which FloraHoverElement uses to show its slot
			// image again.
			Initialize(onEnd);
			this.onGet = onGet;
			this.onEnd = onEnd;
			this.floraMachine = floraMachine;
			this.floraInfo = floraInfo;
			type = toolType;
			isFirstFlora = true;

			switch (toolType)
			{
				case FloraToolType.collect:
					medicineImage.sprite = floraInfo.harvestSprite;
					break;
				case FloraToolType.renew:
				{
					MedicineRef medicefRef = floraInfo.cultivationItem;
					medicineImage.sprite = ResourcesHolder.Get().GetSpriteForCure(medicefRef);
					break;
				}
				case FloraToolType.help:
					medicineImage.sprite = ResourcesHolder.Get().PatchHelpSignSprite;
					break;
				case FloraToolType.seed:
					medicineImage.sprite = floraInfo.ShopImage;
					break;
				case FloraToolType.watch_ad:
					medicineImage.sprite = ResourcesHolder.Get().RemoveForAdSprite;
					break;
			}

			NotificationCenter.Instance.DraggableFloraShowed.Invoke(new BaseNotificationEventArgs());
		}

		public override bool CheckIsOverState()
		{
			// The tool counts as over its target only while the cursor's map position lies on the
			// source machine.
			return IsOnPosition(GetOnMapPosition());
		}

		public override void OnMoveState()
		{
			if (type == FloraToolType.collect)
				CheckFloraForAction(GetOnMapPosition());
			else if (type == FloraToolType.seed)
				StartSeed(GetOnMapPosition());
		}

		public override void OnReleaseState()
		{
		}

		public override void OutwithState()
		{
		}

		/// <summary>
		/// Renew cultivates the source machine and help asks it for help; other tool types do
		/// nothing here. The method always returns true.
		/// </summary>
		public override bool OverState()
		{
			if (type == FloraToolType.renew)
				floraMachine.Cultivate();
			else if (type == FloraToolType.help)
				floraMachine.HelpAsk();

			return true;
		}

		/// <summary>
		///     Check is able to Get object out in given position
		/// </summary>
		/// <param name="checkPos">Player cursore position</param>
		private void CheckFloraForAction(Vector2i checkPos)
		{
			// The first collect must hit the source machine and closes its hover. After that,
			// every move tries each registered collectable at the cursor position, so dragging
			// across several patches collects them one by one.
			if (isFirstFlora)
				switch (type)
				{
					case FloraToolType.collect:
						if (IsOnPosition(checkPos))
						{
							floraMachine.Collect(checkPos);
							floraMachine.CloseHover();
							isFirstFlora = false;
						}
						break;
				}
			else
				switch (type)
				{
					case FloraToolType.collect:
						foreach (var table in collectable)      
							if (table.Collect(checkPos))
								floraMachine.CloseHover();
						break;
				}
		}

		/// <summary>
		///     Plants seed.First time on picked seed you need to have enough coin amount to taske opportunity
		/// </summary>
		/// <param name="checkPos">Player cursore position</param>
		private void StartSeed(Vector2i checkPos)
		{
			// updateSeedState is cleared before paying, so later move events over the machine
			// neither charge again nor reopen the popup for this tool.
			if (IsOnPosition(checkPos) && updateSeedState)
			{
				updateSeedState = false;
				// Seeding is free until the seed-for-coins tutorial condition is met; after that
				// it costs floraInfo.Cost, for example 50 coins.
				int cost = TutorialConditions_MBF.IsFulfilled(new SeedFloraForCoinsTutorialCondition()) ? floraInfo.Cost : 0; 
				Action buy = () => 
				{
					if(cost > 0)
					{
						GameState.Get().RemoveCoins(cost, EconomySource.Plantation);
						// Spawns the coin-spent effect at the machine's world position shifted by
						// its rotation point, with a height of half its tilesX.
						Vector3 pos = new Vector3(floraMachine.transform.position.x + floraMachine.actualData.rotationPoint.x, floraMachine.actualData.tilesX / 2f, floraMachine.transform.position.z + floraMachine.actualData.rotationPoint.y);
						ReferenceHolder.Get().giftSystem.CreateItemUsed(pos, cost,0,Vector3.zero,Vector3.zero,  ReferenceHolder.Get().giftSystem.particleSprites[0], true);      
					}
					
					// Tree and garden flora replace the current machine: it is destroyed, and a
					// new machine for floraInfo.Tag is created at the same tile facing north
					// before building starts. Other flora start building on the existing machine.
					if (floraMachine && (floraInfo.floraType == FloraType.Tree || floraInfo.floraType == FloraType.Garden))
					{
						Vector2i pos = floraMachine.position;
						floraMachine.CloseHover();
						floraMachine.IsoDestroyPermanently();
						floraMachine = null;
						floraMachine = RotatableObjectGenerator.CreateRotatableObject(floraInfo.Tag, pos, Rotation.North) as FloraProductionMachine;
						floraMachine.StartBuilding();
					}
					else
					{
						floraMachine.CloseHover();
						floraMachine.StartBuilding();
					}
				};

				// With 30 coins and a cost of 50, the popup opens asking for the missing coins. In
				// that case buy runs only if the player completes the purchase through onBought.
				if (GameState.Get().CoinAmount >= cost)
				{ 
					buy.Invoke();
				}
				else
				{
					var initializer = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
					UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
					initializer.Open(new List<IMissingResource> {new MissingCoin(floraInfo.Cost, MissingResoucesCategory.Seeding.ToString(), floraInfo.Tag)}, onBought: () =>
					{
						buy.Invoke();
					});
				}
			}
		}
		
		private bool IsOnPosition(Vector2i pos)
		{
			// Treats a missing machine, or a machine without actualData, as not being on the
			// position.
			if (floraMachine == null || floraMachine.actualData == null)
				return false;

			return floraMachine.IsOnPosition(pos); 
		}

		/// <summary>
		///     Set instance not active
		/// </summary>
		private void OnDestroy()
		{
			updateSeedState = true;
			UIController.get.ActiveTool = null;
			NotificationCenter.Instance.DraggableFloraClosed.Invoke(new BaseNotificationEventArgs());
		}
		
		
		/// <summary>
		/// Like OnDestroy, clears the active tool and sends the closed notification, so both
		/// disabling and destroying the tool end it the same way.
		/// </summary>
		private void OnDisable()
		{
			UIController.get.ActiveTool = null;
			NotificationCenter.Instance.DraggableFloraClosed.Invoke(new BaseNotificationEventArgs());
		}
	}
}
