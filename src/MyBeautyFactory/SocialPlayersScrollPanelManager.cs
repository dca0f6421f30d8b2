/*
 * Specializes the generic scroll manager for player panel data and UI and adds no members.
 */
using UnityEngine;

namespace MyBeautyFactory {
	public class SocialPlayersScrollPanelManager : AbstractScrollUIManager<SocialPlayerPanelData, SocialPlayerPanelUI> {}
	
}
