/*
 * Shows one resource slot: an icon that is hidden when it gets no sprite, and an amount label that
 * takes plain text.
 */
using UnityEngine;

public class LockedFeatureResourceUI : MonoBehaviour
{
	[SerializeField] private UnityEngine.UI.Image image;
	[SerializeField] private TMPro.TextMeshProUGUI amount;

	public void SetImage(Sprite image)
	{
		if (image == null)
		{
			this.image.gameObject.SetActive(false);
		}
		else
		{
			this.image.gameObject.SetActive(true);
			this.image.sprite = image;
		}
		
	}

	public void SetAmount(string amount)
	{
		this.amount.text = amount;
	}
}
