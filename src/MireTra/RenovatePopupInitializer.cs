using UnityEngine;
using I2.Loc;
using Hospital;
using System;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

namespace MireTra
{
	/// <summary>
	/// This module gives info about the renovation work.
	/// </summary>
	public class RenovatePopupInitializer : UIInitializer
	{
		//The action to be taken after confirming renovating a an obstacle area.
		private SimpleUI.OnEvent confirmation;

		// The external room info object.
		private ExternalRoomInfo externalRoomInfo;

		//The path location of the picture  resources.
		private string graphicPath;

		//The renovate UI.
		[SerializeField]
		private RenovateController renovateScreen;

		#region Public methods

		/// <Summary>
		/// Invokes the popup
		/// </Summary>
		/// <param name="externalRoomInfo">ExternalRoom the room info.</param>
		/// <param name="confirmation">Action external method which is taken to happen when popup is confirmed.</param>
		public void Open(ExternalRoomInfo externalRoomInfo, SimpleUI.OnEvent confirmation)
		{
			this.externalRoomInfo = externalRoomInfo;
			this.confirmation = confirmation;

			Initialize();
			UIManager.onShowPanel(UiPanel.RenovatePopup);
		}

		/// <Summary>
		/// Initialize the popup.
		/// </Summary>
		public void Initialize()
		{
			// Only the play room and the VIP room have art; other room types load nothing and
			// leave the screen unset.
			switch (externalRoomInfo.ExternalRoomType)
			{
				case ExternalRoomType.PlayRoom:
					graphicPath = "LockedFeatureGameObjects/Kids_Room_Art";
					Timing.RunCoroutine(CreateGraphicObject(graphicPath));
					break;
				case ExternalRoomType.VIPRoom:
					graphicPath = "LockedFeatureGameObjects/Vip_Art";
					Timing.RunCoroutine(CreateGraphicObject(graphicPath));
					break;
			}
		}

		/// <summary>
		/// Loads the room's art and initializes the renovate screen with it.
		/// </summary>
		private IEnumerator<float> CreateGraphicObject(string graphicPath)
		{
			//sculpture.
			ResourceRequest request = Resources.LoadAsync(graphicPath);
			// Waits one frame at a time until the asynchronous load finishes.
			while (!request.isDone)
			{
				yield return 0.0f;
			}
			GameObject sculpturePrefab;
			// The instance is made once per path and cached, so reopening the popup reuses it
			// rather than creating another.
			if (!UIController.get.PoPUpArtsFromResources.TryGetValue(graphicPath, out sculpturePrefab))
			{
				// If the asset is missing or is not a GameObject this is null, and reading its
				// Image below throws.
				sculpturePrefab = Instantiate(request.asset) as GameObject;
				UIController.get.PoPUpArtsFromResources.Add(graphicPath, sculpturePrefab);
			}

			RenovatePopupData data = new RenovatePopupData
			{
				amountNeeded = externalRoomInfo.RenovationCost.ToString(),
				subtitleText = ScriptLocalization.Get("RENOWATE") + " " + externalRoomInfo.ExternalRoomType.ToString(),
				onClose = () => {Exit(); },
				onRenovateButton = () =>
				{
					// The confirmation runs before the popup exits.
					confirmation();
					Exit();
				},
				currencyIcon = ResourcesHolder.Get().coinSprite,
				spriteArea = sculpturePrefab.GetComponent<UnityEngine.UI.Image>().sprite
			};

			renovateScreen.Initialize(data);
		}

		#endregion

		private enum State
		{
			idle,
			creation
		}
	}
}
