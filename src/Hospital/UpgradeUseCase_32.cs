/*
 * Rewrites every BasePlant(6) marker to BasePlant(5) in relax-space object entries and in the
 * lobby and reception patient strings, skipping null or empty values.
 */
namespace Hospital
{
	public class UpgradeUseCase_32: BaseUpgradeUseCase, IUpgradeUseCase
	{
		/// <summary>
		/// Edits the save in place and returns the same object.
		/// </summary>
		public Save Upgrade(Save save, bool visitingPurpose)
		{
			UpgradeClients(save);
			return save;
		}

		private void UpgradeClients(Save save)
		{
			if (save.RelaxSpaceObjectsData != null && save.RelaxSpaceObjectsData.Count > 0)
			{
				for (int i = 0; i < save.RelaxSpaceObjectsData.Count; i++)
				{
					if (!string.IsNullOrEmpty(save.RelaxSpaceObjectsData[i]))
					{
						// Replace changes all occurrences within the entry.
						save.RelaxSpaceObjectsData[i] = save.RelaxSpaceObjectsData[i].Replace("BasePlant(6)", "BasePlant(5)");
					}
				}
			}

			if (!string.IsNullOrEmpty(save.LobbyPatients))
			{
				save.LobbyPatients = save.LobbyPatients.Replace("BasePlant(6)", "BasePlant(5)");
			}

			if (!string.IsNullOrEmpty(save.ReceptionPatients))
			{
				save.ReceptionPatients = save.ReceptionPatients.Replace("BasePlant(6)", "BasePlant(5)");
			}
		}
	}
}
