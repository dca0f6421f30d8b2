/*
 * Shows a full-screen fade image behind a popup and sets its look. FadePopup sets the material
 * first, then moves the fade and then the popup to the end of their sibling lists. If both share a
 * parent, the popup, moved last, draws above the fade.
 */
using UnityEngine;
using UnityEngine.UI;


public class FadeController : MonoBehaviour
{
	#region Inspector

	[SerializeField] Image fadeImage;

	[Header("Fade materials")]
	[SerializeField] Material vignetteMaterial;

	public enum FadeType
	{
		plain,
		vignette
	};

	public void FadePopup(Transform popupToFade, FadeType fadeType = FadeType.plain)
	{
        SetFadeType(fadeType);

		transform.SetAsLastSibling();
		popupToFade.SetAsLastSibling();
		gameObject.SetActive(true);
	}

	#endregion
	#region Show and hide

	public void ShowFade(bool showFade)
	{
		gameObject.SetActive(showFade);
	}

	#endregion
	#region Set fade

	public void SetFadeType(FadeType fadeType)
	{
		// Set the right material.
		switch(fadeType)
		{
			case FadeType.plain:
				// A null material makes the Image use Unity's default UI material, so the plain
				// fade shows only the image's own colour and sprite.
				fadeImage.material = null;
				break;
			case FadeType.vignette:
				fadeImage.material = vignetteMaterial;
				break;
			default:
				break;
		}
	}

	#endregion
}
