/*
 * Settings screen tabs; settings is the zero default, while none comes last.
 */
namespace MyBeautyFactory
{
	public enum SettingsTab {
		settings,
		community,
		notifications,
        languages,
		none
	}
}
