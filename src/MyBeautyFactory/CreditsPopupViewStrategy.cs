/*
 * Copies the close callback and both version strings from CreditsPopupData onto CreditsPopupUI.
 */
namespace MyBeautyFactory
{
	public class CreditsPopupViewStrategy
	{
		public void SetView(CreditsPopupData data, CreditsPopupUI credits)
		{
			credits.SetCloseButton(data.onClose);
			credits.SetVersionText(data.versionText);
			credits.SetBuildVersionText(data.buildVersionText);
		}
	}
}
