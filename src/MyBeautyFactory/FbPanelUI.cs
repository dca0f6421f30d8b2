/*
 * Switches the Facebook panel between two states. Each state first hides all five elements through
 * ClearPanel and then shows its own set. Not connected shows the reward image, the reward label
 * and the connect button. Connected shows the Facebook image and the checkmark. Because of this,
 * nothing from the other state stays visible.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace MyBeautyFactory
{
	public class FbPanelUI : MonoBehaviour
	{
		[SerializeField] private GameObject fbImage = null;
		[SerializeField] private GameObject checkmarkImage = null;
		[SerializeField] private ButtonUI connectButton = null;
		[SerializeField] private GameObject rewardImage = null;
		[SerializeField] private TextMeshProUGUI rewardLabel = null;

		public void SetPanelActive(bool setActive)
		{
			gameObject.SetActive(setActive);
		}

		public void SetNotConnectedView(UnityAction onButtonClick, string rewardAmountText)
		{
			ClearPanel();

			connectButton.SetButton(onButtonClick);
			rewardLabel.text = rewardAmountText;

			rewardImage.SetActive(true);
			connectButton.gameObject.SetActive(true);
			rewardLabel.gameObject.SetActive(true);
		}

		public void SetConnectedView()
		{
			ClearPanel();

			fbImage.SetActive(true);
			checkmarkImage.SetActive(true);
		}

		private void ClearPanel()
		{
			rewardImage.SetActive(false);
			fbImage.SetActive(false);
			checkmarkImage.SetActive(false);
			connectButton.gameObject.SetActive(false);
			rewardLabel.gameObject.SetActive(false);
		}
	}
}
