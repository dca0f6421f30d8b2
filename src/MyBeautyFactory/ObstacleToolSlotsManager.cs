/*
 * Declares a scroll list manager over storage item data and UI, adding nothing of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;
using SimpleUI;
using MireTra;

namespace MyBeautyFactory
{
	public class ObstacleToolSlotsManager : AbstractScrollUIManager<StorageItemData, StorageItemUI>
	{
	}
}
