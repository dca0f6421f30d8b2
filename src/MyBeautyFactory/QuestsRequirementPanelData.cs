/*
 * Plain data for one quest requirement row; viewStrategy decides which fields get drawn, for
 * example title, icon and tutorial callback in the basic strategy.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{

	public class QuestsRequirementPanelData
	{

		public Sprite facilityIconSprite;
		public UnityAction onSpeedupButtonclick;
		public UnityAction onTutorialButtonclick;
		public int speedupPrice;
		public string taskTitle;
		public int timePast;
		public int timeTotal;

		public QuestsRequirementPanelViewStrategy viewStrategy;
	}
}
