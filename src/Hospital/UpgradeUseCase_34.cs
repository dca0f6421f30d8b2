/*
 * Sets AreasToBuyAvailable from whether lobby data holds the unlocked-bridge entry; without lobby
 * data the save is unchanged.
 */
namespace Hospital
{
	public class UpgradeUseCase_34: BaseUpgradeUseCase, IUpgradeUseCase
	{
		public Save Upgrade(Save save, bool visitingPurpose)
		{
			if (save.LobbyObjectsData == null)
			{
				return save;
			}

			save.AreasToBuyAvailable = save.LobbyObjectsData.Contains(SaveLoadController.BRIDGE_UNLOCKED);

			return save;
		}
	}
}
