using System;

namespace Hospital
{
	public class UpgradeUseCase_25 : BaseUpgradeUseCase, IUpgradeUseCase
	{
		public UpgradeUseCase_25 ()
		{
		}

		public Save Upgrade(Save save, bool visitingPurpose)
		{
			UpdateWaveData(save);

			return save;
		}

		private void UpdateWaveData(Save save)
		{
			if (!string.IsNullOrEmpty (save.ClientWaves)) {

				var waveParts = save.ClientWaves.Split ('!');

				if (waveParts != null && waveParts.Length > 0) {

					// Waves are '!'-separated and each non-empty one gets "^0" appended, so "a!b"
					// becomes "a^0!b^0". Empty parts are skipped.
					for (int i = 0; i < waveParts.Length; i++) {

						var waveStr = waveParts [i];

						if (!string.IsNullOrEmpty (waveStr)) {

							// Adding default patient duration
							// 0 - default duration of the serve and the wait round. 
							// It will get from the build handler on first use case.
							var newWaveStr = string.Format ("{0}^{1}", waveStr, 0);
							waveParts [i] = newWaveStr;
						}
					}
					save.ClientWaves = string.Join ("!", waveParts);
				}
			}
		}
	}
}
