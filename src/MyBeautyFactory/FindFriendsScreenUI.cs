/*
 * Exposes the find-friends screen's serialized widgets to the view strategies and the initializer
 * through small setters and getters. Four buttons take click actions, the code label takes the
 * player code and the empty-list label is toggled. The Facebook panel and player scroll are
 * returned so callers can set them up.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace MyBeautyFactory
{
	public class FindFriendsScreenUI : MonoBehaviour
	{
		[SerializeField] private ButtonUI backButton = null;
		[SerializeField] private ButtonUI closeButton = null;
		[SerializeField] private TextMeshProUGUI codeLabel = null;
		[SerializeField] private GameObject emptyListLabelObject = null;
		[SerializeField] private ButtonUI enterCodeButton = null;
		[SerializeField] private FbPanelUI fbPanel = null;
		[SerializeField] private SocialPlayersScrollPanelManager playersScroll = null;
		[SerializeField] private ButtonUI shareCodeButton = null;

		public void SetFindFriendsScreenActive(bool setActive)
		{
			gameObject.SetActive(setActive);
		}

		public void SetEmptyListLabelObjectActive(bool setActive)
		{
			emptyListLabelObject.SetActive(setActive);
		}

		public void SetCodeLabel(string codeText)
		{
			codeLabel.text = codeText;
		}
		public void SetTimeLabel(string time)
		{
		}
		public void SetBackButton(UnityAction onClick)
		{
			backButton.SetButton(onClick);
		}

		public void SetCloseButton(UnityAction onClick)
		{
			closeButton.SetButton(onClick);
		}

		public void SetShareCodeButton(UnityAction onClick)
		{
			shareCodeButton.SetButton(onClick);
		}

		public void SetEnterCodeButton(UnityAction onClick)
		{
			enterCodeButton.SetButton(onClick);
		}

		/// <summary>
		/// Callers get the panel itself and switch its state through FbPanelUI.
		/// </summary>
		public FbPanelUI GetFbPanel()
		{
			return fbPanel;
		}
		public SocialPlayersScrollPanelManager GetPlayersScroll()
		{
			return playersScroll;
		}
	}
}
