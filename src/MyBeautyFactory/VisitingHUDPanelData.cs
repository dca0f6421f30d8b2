/*
 * Carries what a visiting-mode HUD needs: click handlers for the friends, home and settings
 * buttons, and the visited player's panel data. It holds no logic of its own;
 * VisitingHUDPanelViewStrategy reads these properties.
 */
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
	public class VisitingHUDPanelData : IHUDPanelData
	{
		private UnityAction onFriendsButton;
		private UnityAction onHomeButton;
		private UnityAction onSettingsButton;
		private VisitingPanelData visitingPanelData;

		public VisitingPanelData VisitingPanelData
		{
			get { return visitingPanelData; }
			set { visitingPanelData = value; }
		}

		public UnityAction OnHomeButton
		{
			get { return onHomeButton; }
			set { onHomeButton = value; }
		}

		public UnityAction OnFriendsButton
		{
			get { return onFriendsButton; }
			set { onFriendsButton = value; }
		}

		public UnityAction OnSettingsButton
		{
			get { return onSettingsButton; }
			set { onSettingsButton = value; }
		}
	}
}
