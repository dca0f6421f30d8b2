/*
 * Holds the background type for a staff avatar, using StaffAvatarUI.BgType.
 */
using ScriptableObjectArchitecture;
using MireTra;

namespace MyBeautyFactory {
	public class StaffAvatarData {

		public StaffAvatarUI.BgType bgType;
		
	}
}
