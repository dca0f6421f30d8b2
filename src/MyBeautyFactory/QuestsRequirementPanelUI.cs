/*
 * Thin setters over the serialized parts of a quest requirement row, called by the view strategies
 * after ClearPanel. Content setters and visibility setters are separate, so assigning a sprite or
 * text never shows an element; its visibility has to be set on its own on every render.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{

	public class QuestsRequirementPanelUI : MonoBehaviour
	{
		
		[SerializeField] private GameObject checkmarkSlot;
		[SerializeField] private GameObject checkmark;
		[SerializeField] private ButtonUI helpButton;
		[SerializeField] private Image facilityIcon;
		[SerializeField] private TextMeshProUGUI taskTitle;
		

		private Sprite incompletedTaskBackground;


		public void SetPanelActive(bool setActive)
		{
			gameObject.SetActive(setActive);
		}
		
		
		public void SetCheckmarkActive(bool setActive)
		{
			checkmark.SetActive(setActive);
		}
		
		
		public void SetCheckmarkSlotActive(bool setActive)
		{
			checkmarkSlot.SetActive(setActive);
		}
		
		
		public void SetHelpButtonActive(bool setActive)
		{
			helpButton.SetButtonActive(setActive);
		}
		
		
		public void SetFacilityIconActive(bool setActive)
		{
			facilityIcon.gameObject.SetActive(setActive);
		}
		
		
		public void SetTaskTitleActive(bool setActive)
		{
			taskTitle.gameObject.SetActive(setActive);
		}
		

		/// <summary>
		/// onClick is forwarded to helpButton.SetButton together with fixed extra arguments; the
		/// row's visibility setters decide whether the button is shown.
		/// </summary>
		public void SetTutorialButton(UnityEngine.Events.UnityAction onClick)
		{
			helpButton.SetButton(onClick, null, null, null, true, false);
		}

		
		public void SetTaskTitle(string titleText)
		{
            taskTitle.text = titleText;
		}
		
		
		public void SetFacilityIcon(Sprite iconSprite)
		{
            facilityIcon.sprite = iconSprite;
		}
	}
}
