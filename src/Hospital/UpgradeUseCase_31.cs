/*
 * Migrates a save in one pass through Upgrade. It moves relax rooms out of field objects into
 * relax-space data and puts income stations on new cells. Flora trees go into the orchard or are
 * credited as coins, and production cells are laid before the field is expanded and re-placed. It
 * then picks a locked or unlocked bridge, rebuilds the unlockable-features string, prunes the
 * story and redirects the linear tutorial. The steps share the save and this instance's
 * incomeStationData, which UpgradeIncomeStations shrinks and UpgradeBridge reads afterwards, so
 * the call order in Upgrade matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IsoEngine;
using UnityEngine;

namespace Hospital
{
	public class UpgradeUseCase_31 : BaseUpgradeUseCase, IUpgradeUseCase
	{
		/// <summary>
		/// Tutorial steps rewritten to the mapped step whatever the player's level; a save stopped
		/// on any key resumes at its value.
		/// </summary>
		private readonly Dictionary<StepTag, StepTag> stepsMap = new Dictionary<StepTag, StepTag>()
		{
			{ StepTag.talk_to_diah_c1, StepTag.massage_treatment_tap_lvl_2_1 },
			{ StepTag.diah_chapter_1_start, StepTag.massage_treatment_tap_lvl_2_1 },
			{ StepTag.diah_c1_accept_page, StepTag.massage_treatment_tap_lvl_2_1 },
			{ StepTag.diah_c1_task_1_start, StepTag.massage_treatment_tap_lvl_2_1 },
			{ StepTag.ella_c1_gift_open, StepTag.name_spa_intro },
			{ StepTag.ella_c1_chapter_complete, StepTag.name_spa_intro },
			{ StepTag.level_4_part_1, StepTag.level_4_aloevera_seed },
			{ StepTag.level_4_harvest_infographic, StepTag.level_4_aloevera_seed },
			{ StepTag.level_4_aloevera_harvest_intro, StepTag.level_4_aloevera_seed },
			{ StepTag.relax_hut_open_shop, StepTag.level_6_part_1_ann },
			{ StepTag.relax_hut_section, StepTag.level_6_part_1_ann },
			{ StepTag.relax_hut_build_start, StepTag.level_6_part_1_ann },
			{ StepTag.relax_hut_build_confirm, StepTag.level_6_part_1_ann }
		};

		/// <summary>
		/// Steps of the level 15 clay tutorial and its end; a save stopped on one of these moves
		/// ahead only at level 15 or above, to an entry of lvlSteps.
		/// </summary>
		private readonly List<StepTag> lateSteps = new List<StepTag>()
		{
			StepTag.level_15_mineral_clay_intro,
			StepTag.level_15_buy_mineral_clay_tip,
			StepTag.level_15_mineral_clay_drawer_button,
			StepTag.level_15_mineral_clay_production_section,
			StepTag.level_15_mineral_clay_build_button,
			StepTag.level_15_mineral_clay_build_confirm,
			StepTag.level_15_mineral_clay_outro,
			StepTag.tut_end_1
		};

		/// <summary>
		/// Level-to-start-step table that UpdateLinearTutorialStep searches for the first key at or
		/// above the player's level.
		/// </summary>
		private readonly Dictionary<int, StepTag> lvlSteps = new Dictionary<int, StepTag>()
		{
			{ 15, StepTag.level_16_ann_start },
			{ 16, StepTag.level_16_ann_start },
			{ 18, StepTag.level_18_ann_start },
			{ 20, StepTag.level_20_ann_start },
			{ 22, StepTag.level_22_ann_start },
			{ 24, StepTag.level_24_ann_start },
			{ 26, StepTag.level_26_ann_start },
			{ 27, StepTag.level_27_ann_start },
			{ 33, StepTag.level_33_ann_start },
			{ 36, StepTag.level_36_ann_start },
			{ 41, StepTag.level_41_ann_start }
		};
		
		/// <summary>
		/// Relax rooms keyed by save tag: the cell each is moved to, and the full save string added
		/// when the save has no entry for that tag at all.
		/// </summary>
		private readonly Dictionary<string, RotatableMoveObjectData> relaxRoomsData = 
			new Dictionary<string, RotatableMoveObjectData>()
		{
			{ "RelaxRoom3", new RotatableMoveObjectData(new Vector2i(53, 111), SaveLoadController.RELAX_ROOM_3) },
			{ "RelaxRoom9", new RotatableMoveObjectData(new Vector2i(60, 111), SaveLoadController.RELAX_ROOM_9) },
			{ "RelaxRoom7", new RotatableMoveObjectData(new Vector2i(67, 111), SaveLoadController.RELAX_ROOM_7) },
		};
		
		/// <summary>
		/// Income stations keyed by save tag, with their new cell and a default save string.
		/// UpgradeIncomeStations removes each station it finds in the save, so afterwards only the
		/// stations appended as defaults remain, and UpgradeBridge reads that remainder.
		/// </summary>
		private readonly Dictionary<string, RotatableMoveObjectData> incomeStationData =
			new Dictionary<string, RotatableMoveObjectData>()
		{
			{ "coffee_kiosk", new RotatableMoveObjectData(new Vector2i(74, 97), SaveLoadController.COFFE_KIOSK) },
			{ "green_bar", new RotatableMoveObjectData(new Vector2i(64, 103), SaveLoadController.GREEN_BAR) },
			{ "juice_bar", new RotatableMoveObjectData(new Vector2i(75, 89), SaveLoadController.JUICE_BAR) },
			{ "snack_bar", new RotatableMoveObjectData(new Vector2i(102, 92), SaveLoadController.SNACK_BAR) },
			{ "champagne_bar", new RotatableMoveObjectData(new Vector2i(98, 68), SaveLoadController.CHAMPAGNE_BAR) }
		};
		
		/// <summary>
		/// Field object tags that UpgradeFloraTrees moves into the orchard or credits as coins.
		/// </summary>
		private readonly List<string> floraTreesTags = new List<string>()
		{
			"AlmondTree", "ApricotTree", "ElderTree", "LemonTree"
		};
		
		/// <summary>
		/// Field areas added to every save's unlocked list; UpgradeBridge compares the unlocked
		/// count against this list's size.
		/// </summary>
		private readonly List<int> unlockedAreasIds = new List<int>()
		{
			28, 29, 34
		};

		/// <summary>
		/// Area ids counted by GetAreaToExpandAmount; none overlaps unlockedAreasIds, so adding
		/// those areas leaves the count unchanged.
		/// </summary>
		private readonly List<int> areasOnRiverIds = new List<int>()
		{
			0, 1, 2, 3, 4, 5, 7, 8, 10
		};

		private readonly List<string> chaptersToRemove = new List<string>()
		{
			"diah_c1_lvl2"
		};
		
		/// <summary>
		/// Level at which each feature becomes available; clayZone, saltZone and orchard are read
		/// by GetUnlockableFeatureStr, bridge by Upgrade.
		/// </summary>
		private readonly Dictionary<MyBeautyFactory.LockedFeature, int> featureUnlockLevels =
			new Dictionary<MyBeautyFactory.LockedFeature, int>()
		{
			{ MyBeautyFactory.LockedFeature.clayZone, 15 },
			{ MyBeautyFactory.LockedFeature.orchard, 18 },
			{ MyBeautyFactory.LockedFeature.saltZone, 26 },
			{ MyBeautyFactory.LockedFeature.bridge, 24 }
		};
		
		/// <summary>
		/// Orchard capacity by level. Keys must stay ascending because UpgradeFloraTrees stops at
		/// the first key above the player's level: level 25 gives 20 slots, level 17 gives none.
		/// </summary>
		private readonly Dictionary<int, int> orchardLevelAvailableFieldAmount =
			new Dictionary<int, int>()
		{
			{ 18, 10 },
			{ 22, 20 },
			{ 36, 30 },
			{ 41, 40 },
		};
		
		/// <summary>
		/// Eight salt cells, a save-string format with two placeholders and a per-cell coin cost of
		/// 530, consumed by the salt adapter in UpgradeProductionAreas.
		/// </summary>
		private UpgradeProductionRotatableAreaAdapter.UpgradeProductionRotatableAreaAdapterData saltData =
			new UpgradeProductionRotatableAreaAdapter.UpgradeProductionRotatableAreaAdapterData()
			{
				rotPos = new List<Vector2i>()
				{
					new Vector2i(96, 122),
					new Vector2i(96, 120),
					new Vector2i(94, 120),
					new Vector2i(94, 122),
					new Vector2i(100, 122),
					new Vector2i(98, 120),
					new Vector2i(100, 120),
					new Vector2i(98, 122),
				},
				
				strFormat = "SeaSalt$({0},{1})/East/locked/null/;buildInitilizeHover;BasePlant(5);1000000;0;0;0;0",
				singleCoinsCost = 530
			};
		
		/// <summary>
		/// Eight clay cells, a save-string format with two placeholders and a per-cell coin cost of
		/// 160, consumed by the clay adapter in UpgradeProductionAreas.
		/// </summary>
		private UpgradeProductionRotatableAreaAdapter.UpgradeProductionRotatableAreaAdapterData clayData =
			new UpgradeProductionRotatableAreaAdapter.UpgradeProductionRotatableAreaAdapterData()
			{
				rotPos = new List<Vector2i>()
				{
					new Vector2i(90, 127),
					new Vector2i(88, 129),
					new Vector2i(85, 128),
					new Vector2i(88, 127),
					new Vector2i(90, 132),
					new Vector2i(89, 134),
					new Vector2i(90, 129),
					new Vector2i(88, 132),
				},
				
				strFormat = "MineralClay$({0},{1})/East/locked/null/;buildInitilizeHover;BasePlant(0);1000000;0;0;0;0",
				singleCoinsCost = 160
			};
		
		/// <summary>
		/// Orchard cells come from SaveLoadController.GetDefaultOrchardPositions rather than a
		/// fixed list, and the per-cell cost is zero.
		/// </summary>
		private UpgradeProductionRotatableAreaAdapter.UpgradeProductionRotatableAreaAdapterData orchardData =
			new UpgradeProductionRotatableAreaAdapter.UpgradeProductionRotatableAreaAdapterData()
			{
				rotPos = SaveLoadController.GetDefaultOrchardPositions(new Vector2i(76, 43), 2, 5, 4, 5, 2, 2),
				
				strFormat = "TreePlaceHolder$({0},{1})/East/locked/null/;buildInitilizeHover;BasePlant(6);1000000;0;0;0;0",
				singleCoinsCost = 0
			};

		/// <summary>
		/// Field positions in a '$'-split chapter entry; GetChapterCode reads NAME.
		/// </summary>
		private enum CHAPTER_PART_INDEX
		{
			NAME = 3,
			QUESTS = 13
		}

		/// <summary>
		/// Pairs a target cell with the fallback save string for one relax room or income station.
		/// </summary>
		private class RotatableMoveObjectData
		{
			public readonly Vector2i position;
			public readonly string saveData;

			public RotatableMoveObjectData(Vector2i position, string saveData)
			{
				this.position = position;
				this.saveData = saveData;
			}
		}

		/// <summary>
		/// A flora tree's shop cost and its exact field save string, kept so that same string can
		/// later be removed from field data by value.
		/// </summary>
		private class FloraData
		{
			public readonly int cost;
			public readonly string floraSaveData;

			public FloraData(int cost, string floraSaveData)
			{
				this.cost = cost;
				this.floraSaveData = floraSaveData;
			}
		}
		
		/// <summary>
		/// Feature entry layout name@status#value!; a clay zone reached at level 20 becomes
		/// clayZone@unlocked#0!, and entries are concatenated with no further separator.
		/// </summary>
		private const string UNLOCKED_FEATURE_STRING_FORMAT = "{0}@{1}#{2}!";

		/// <summary>
		/// Redirects the saved linear tutorial step. A tag that does not parse as a StepTag, null
		/// and empty included, throws inside the try, is logged and leaves the step unchanged; a
		/// tag in neither table is also left as is.
		/// </summary>
		private void UpdateLinearTutorialStep(Save save)
		{
			string tag = save.LinearTutorialStepTag;

			try
			{
				StepTag tagEnum = (StepTag)Enum.Parse(typeof(StepTag), tag);
				
				if (stepsMap.ContainsKey(tagEnum))
				{
					save.LinearTutorialStepTag = stepsMap[tagEnum].ToString();
				}
				else if(lateSteps.Contains(tagEnum))
				{
					int playerLvl = save.Level;

					// Below level 15 a late step stays where it is.
					if (playerLvl >= 15)
					{
						StepTag newStep = StepTag.None;
						
						// Takes the first entry met whose key is at or above the player's level;
						// with entries met in the listed order, level 19 gives level_20_ann_start
						// and level 15 gives level_16_ann_start.
						foreach (KeyValuePair<int,StepTag> lvlStep in lvlSteps)
						{
							if (lvlStep.Key >= playerLvl)
							{
								newStep = lvlStep.Value;
								break;
							}
						}

						// Levels above 41 match no key and fall back to the last start step.
						if (newStep == StepTag.None)
						{
							newStep = StepTag.level_41_ann_start;
						}
						
						save.LinearTutorialStepTag = newStep.ToString();
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
		}

		/// <summary>
		/// Edits the save in place through the steps below and returns the same object.
		/// </summary>
		public Save Upgrade(Save save, bool visitingPurpose)
		{
			// Counted before UpgradeIncomeStations adds its areas, so the difference stored at the
			// end includes those additions.
			int unlockedFieldAreas = GetUnlockedFieldAreas(save);
			
			StringBuilder unlockedFeaturesStrBilder = new StringBuilder();

			float start = Time.realtimeSinceStartup;

			// Relax rooms and flora trees leave field data, and income stations are re-placed,
			// before the field is expanded and its rotatables recalculated below.
			UpgradeRelaxRoomsPosition(save);
			UpgradeIncomeStations(save);
			UpgradeFloraTrees(save);

			string unlockedClayZoneStr = GetUnlockableFeatureStr(save.MudObjectsData,
				MyBeautyFactory.LockedFeature.clayZone, save.Level);
			if (!string.IsNullOrEmpty(unlockedClayZoneStr))
			{
				unlockedFeaturesStrBilder.Append(unlockedClayZoneStr);
			}
			
			string unlockedSaltZoneStr = GetUnlockableFeatureStr(save.SeaObjectsData,
				MyBeautyFactory.LockedFeature.saltZone, save.Level);
			if (!string.IsNullOrEmpty(unlockedSaltZoneStr))
			{
				unlockedFeaturesStrBilder.Append(unlockedSaltZoneStr);
			}
			
			// Checked after UpgradeFloraTrees, so trees moved into the orchard make it count as
			// unlocked rather than unlockable.
			string orchardStr = GetUnlockableFeatureStr(save.OrchardObjectsData,
				MyBeautyFactory.LockedFeature.orchard, save.Level);
			if (!string.IsNullOrEmpty(orchardStr))
			{
				unlockedFeaturesStrBilder.Append(orchardStr);
			}

			UpgradeProductionAreas(save);
			
			// The expansion amount is the number of unlocked river areas, counted after
			// UpgradeIncomeStations has added its areas.
			ExpandGameAreaAdapter expandFieldAreaAdapter = 
				new ExpandGameAreaAdapter(save, HospitalArea.Field, GetAreaToExpandAmount(save));
			expandFieldAreaAdapter.UpdateObjectsInSave();

			RecalcAllRotatablesPositionInAreaAdapter fieldPositionsAdapter =
				new RecalcAllRotatablesPositionInAreaAdapter(save, HospitalArea.Field);
			fieldPositionsAdapter.UpdateObjectsInSave();
			
			// Must follow UpgradeIncomeStations, whose removals from incomeStationData decide the
			// bridge state.
			UpgradeBridge(save);

			// When UpgradeBridge did not open areas for purchase and the player is at level 24 or
			// above, the bridge is offered as unlockable.
			if (!save.AreasToBuyAvailable && featureUnlockLevels[MyBeautyFactory.LockedFeature.bridge] <= save.Level)
			{
				unlockedFeaturesStrBilder.Append(string.Format(UNLOCKED_FEATURE_STRING_FORMAT,
					MyBeautyFactory.LockedFeature.bridge, 
					UnlockableData.FeatureStatus.unlockable, 0));
			}

			// Replaces any earlier feature string with the one built here.
			save.UnlockableFeatures = unlockedFeaturesStrBilder.ToString();

			UpgradeStory(save);
			UpdateLinearTutorialStep(save);

			int unlockedFieldAreasAfterUpgrade = GetUnlockedFieldAreas(save);
			// Example: 5 unlocked areas before, none of them 28, 29 or 34, gives 8 after and
			// stores 3; the clamp keeps the value from going negative.
			save.FieldAreasUnlockedDuringUpgrade31 =
				Mathf.Clamp(unlockedFieldAreasAfterUpgrade - unlockedFieldAreas, 0, int.MaxValue);

			if (save.UnlockingFieldsAreas != null &&
			    save.UnlockingFieldsAreas.Count > 0 && 
			    save.UnlockedFieldsAreas != null &&
			    save.UnlockedFieldsAreas.Count > 0)
			{
				// Drops pending unlocks for areas already unlocked; the index steps back after
				// RemoveAt so the entry shifted into slot i is checked. Entries for which Parse
				// returns null are kept.
				for (int i = 0; i < save.UnlockingFieldsAreas.Count; i++)
				{
					HospitalAreasMapController.UnlockingArea unlockingArea =
						HospitalAreasMapController.UnlockingArea.Parse(save.UnlockingFieldsAreas[i]);

					if (unlockingArea != null && save.UnlockedFieldsAreas.Contains(unlockingArea.areaId))
					{
						save.UnlockingFieldsAreas.RemoveAt(i);
						i--;
					}
				}
			}

			// Elapsed wall time of the whole upgrade, written through the error log.
			float coast = Time.realtimeSinceStartup - start;
			
			Debug.LogError(string.Format("Upgrade save takes {0} s", coast));

			return save;
		}

		/// <summary>
		/// Lays the clay pit's, the salt field's and the orchard's places; a new save takes them from here too. The
		/// adapters use up the position lists, so each instance lays them once.
		/// </summary>
		public void UpgradeProductionAreas(Save save)
		{
			UpgradeProductionRotatableAreaAdapter clayAdapter =
				new UpgradeProductionRotatableAreaAdapter(save, HospitalArea.Mud, clayData);
			clayAdapter.UpdateObjectsInSave();
			
			UpgradeProductionRotatableAreaAdapter saltAdapter =
				new UpgradeProductionRotatableAreaAdapter(save, HospitalArea.Sea, saltData);
			saltAdapter.UpdateObjectsInSave();
			
			UpgradeProductionRotatableAreaAdapter orchardAdapter =
				new UpgradeProductionRotatableAreaAdapter(save, HospitalArea.Orchard, orchardData);
			orchardAdapter.UpdateObjectsInSave();
		}

		/// <summary>
		/// Counts how many areasOnRiverIds are unlocked; a null list is replaced by an empty one
		/// and yields 0.
		/// </summary>
		private int GetAreaToExpandAmount(Save save)
		{
			int areasOnRiver = 0;

			if (save.UnlockedFieldsAreas == null)
			{
				save.UnlockedFieldsAreas = new List<int>();
				return 0;
			}
			
			for (int i = 0; i < areasOnRiverIds.Count; i++)
			{
				if (save.UnlockedFieldsAreas.Contains(areasOnRiverIds[i]))
				{
					areasOnRiver++;
				}
			}

			return areasOnRiver;
		}

		/// <summary>
		/// Moves relax rooms from field data into relax-space data on fixed cells, then completes
		/// the relax-space list so each tag in relaxRoomsData appears once.
		/// </summary>
		private void UpgradeRelaxRoomsPosition(Save save)
		{
			List<string> fieldData = save.FieldObjectsData;
			List<string> relaxData = save.RelaxSpaceObjectsData;

			List<string> findRelaxRoomsDataToRemove = new List<string>();

			Dictionary<string, string> modifiedRelaxRoomsData = new Dictionary<string, string>();

			if (relaxData == null)
			{
				relaxData = new List<string>();
			}
			
			if (fieldData != null && fieldData.Count > 0)
			{
				for (int i = 0; i < fieldData.Count; i++)
				{
					string[] mainArray = fieldData[i].Split('$');
				
					if (mainArray != null && mainArray.Length > 1)
					{
						string tag = mainArray[0];
						string saveStr = mainArray[1];
					
						if (relaxRoomsData.ContainsKey(tag))
						{
							string[] infoArray = saveStr.Split('/');
							if (infoArray != null && infoArray.Length > 0)
							{
								// Only the position part before the first '/' is rewritten:
								// RelaxRoom9$(10,20)/East/... becomes RelaxRoom9$(60,111)/East/...
								infoArray[0] = string.Format("({0},{1})", 
									relaxRoomsData[tag].position.x,
									relaxRoomsData[tag].position.y);

								string modifiedSaveStr = string.Join("/", infoArray);
								mainArray[1] = modifiedSaveStr;

								string modifiedSavStr = string.Join("$", mainArray);
								modifiedRelaxRoomsData.Add(tag, modifiedSavStr);
								
								// The original string is kept so it can be removed from field data
								// by value after the loop.
								findRelaxRoomsDataToRemove.Add(fieldData[i]);
							}
						}
					}
				}
			}

			if (save.FieldObjectsData != null)
			{
				foreach (string data in findRelaxRoomsDataToRemove)
				{
					save.FieldObjectsData.Remove(data);
				}
			}

			// Relax-space entries are keyed by tag; entries without a '$' are not carried into the
			// result.
			Dictionary<string, string> resultSaveStringsDic = new Dictionary<string, string>();
			
			for (int i = 0; i < relaxData.Count; i++)
			{
				string[] mainArray = relaxData[i].Split('$');
				
				if (mainArray != null && mainArray.Length > 1)
				{
					string tag = mainArray[0];
					resultSaveStringsDic.Add(tag, relaxData[i]);
				}
			}
			
			// A room already in relax-space data keeps its existing entry; the moved field copy is
			// used only when relax data lacks that tag.
			foreach (KeyValuePair<string,string> modifiedString in modifiedRelaxRoomsData)
			{
				if (!resultSaveStringsDic.ContainsKey(modifiedString.Key))
				{
					resultSaveStringsDic.Add(modifiedString.Key, modifiedString.Value);		
				}
			}

			// A room found in neither list gets its default save string.
			foreach (KeyValuePair<string,RotatableMoveObjectData> data in relaxRoomsData)
			{
				if (!resultSaveStringsDic.ContainsKey(data.Key))
				{
					resultSaveStringsDic.Add(data.Key, data.Value.saveData);	
				}
			}

			List<string> resultSaveStrings = new List<string>();
			foreach (KeyValuePair<string,string> saveData in resultSaveStringsDic)
			{
				resultSaveStrings.Add(saveData.Value);
			}

			save.RelaxSpaceObjectsData = resultSaveStrings;
		}

		/// <summary>
		/// Unlocks the areas in unlockedAreasIds, moves each income station found in field data to
		/// its new cell and appends default entries for stations not found. With null or empty
		/// field data no station is moved or appended, and incomeStationData stays full.
		/// </summary>
		private void UpgradeIncomeStations(Save save)
		{
			if (save.UnlockedFieldsAreas == null)
			{
				save.UnlockedFieldsAreas = new List<int>();
			}
			
			for (int i = 0; i < unlockedAreasIds.Count; i++)
			{
				if (!save.UnlockedFieldsAreas.Contains(unlockedAreasIds[i]))
				{
					save.UnlockedFieldsAreas.Add(unlockedAreasIds[i]);
				}
			}

			if (save.FieldObjectsData != null && save.FieldObjectsData.Count > 0 && incomeStationData.Count > 0)
			{
				for (int i = 0; i < incomeStationData.Count; i++)
				{
					KeyValuePair<string, RotatableMoveObjectData> data = incomeStationData.ElementAt(i);

					for (int j = 0; j < save.FieldObjectsData.Count; j++)
					{
						string[] terrainObjectSaveArray = save.FieldObjectsData[j].Split('$');
						if (terrainObjectSaveArray != null && terrainObjectSaveArray.Length > 1)
						{
							string terrainObjectName = terrainObjectSaveArray[0];
							string position = terrainObjectSaveArray[1];
							if (string.Equals(terrainObjectName, data.Key))
							{
								string[] saveArray = position.Split('/');
								if (saveArray != null && saveArray.Length > 0)
								{
									string replacedSave =
										string.Format("({0},{1})", incomeStationData[terrainObjectName].position.x,
											incomeStationData[terrainObjectName].position.y);

									// String.Replace swaps every occurrence of the old position
									// text in that entry, not only the leading one.
									save.FieldObjectsData[j] =
										save.FieldObjectsData[j].Replace(saveArray[0], replacedSave);
								}
								
								// Removing the found station and stepping i back makes the next
								// pass read the station that shifted into index i; the break stops
								// at the first matching field entry.
								incomeStationData.Remove(data.Key);
								i--;
								break;
							}
						}
					}
				}

				// Stations left here were not in the save and are added with their full default
				// strings.
				if (incomeStationData.Count > 0)
				{
					foreach (var data in incomeStationData)
					{
						save.FieldObjectsData.Add(data.Value.saveData);
					}
				}
			}
		}

		/// <summary>
		/// Builds one feature entry or returns empty. For clay and salt, existing objects or a
		/// reached level give unlocked; for the orchard, existing objects give unlocked while a
		/// reached level alone gives only unlockable. Example: level 20 with no sea objects gives
		/// empty for saltZone, which needs 26.
		/// </summary>
		private string GetUnlockableFeatureStr(List<string> saveObject, 
											   MyBeautyFactory.LockedFeature featureName,
											   int playerLevel)
		{
			if (featureName == MyBeautyFactory.LockedFeature.orchard)
			{
				if (saveObject != null && saveObject.Count > 0)
				{
					return string.Format(UNLOCKED_FEATURE_STRING_FORMAT, 
						featureName, UnlockableData.FeatureStatus.unlocked, 0);
				}
				
				if (featureUnlockLevels[featureName] <= playerLevel)
				{
					return string.Format(UNLOCKED_FEATURE_STRING_FORMAT, 
						featureName, UnlockableData.FeatureStatus.unlockable, 0);
				}

				return string.Empty;
			}
			
			if ((saveObject != null && saveObject.Count > 0) || featureUnlockLevels[featureName] <= playerLevel)
			{
				return string.Format(UNLOCKED_FEATURE_STRING_FORMAT, 
					featureName, UnlockableData.FeatureStatus.unlocked, 0);
			}

			return string.Empty;
		}

		/// <summary>
		/// Moves flora trees from field data into orchard data, keeping the most expensive ones up
		/// to the orchard capacity for the player's level and adding the cost of the rest to the
		/// coin amount.
		/// </summary>
		private void UpgradeFloraTrees(Save save)
		{
			List<string> fieldData = save.FieldObjectsData;
			List<string> orchardData = save.OrchardObjectsData;
			
			List<FloraData> floraToMove = new List<FloraData>();
			int coastToSubstract = 0;

			if (orchardData == null)
			{
				orchardData = new List<string>();
			}
			
			if (fieldData != null && fieldData.Count > 0)
			{
				for (int i = 0; i < fieldData.Count; i++)
				{
					string[] mainArray = fieldData[i].Split('$');
				
					if (mainArray != null && mainArray.Length > 1 && floraTreesTags.Contains(mainArray[0]))
					{
						Rotations buildingPrefab = HospitalAreasMapController.Map.GetPrefabInfo(mainArray[0]);

						// Trees whose prefab is not found on the map are left in field data.
						if (buildingPrefab != null)
						{
							if (buildingPrefab.infos is ShopRoomInfo)
							{
								floraToMove.Add(new FloraData(((ShopRoomInfo)buildingPrefab.infos).Cost, fieldData[i]));
							}
							else
							{
								// A prefab without shop info counts as costing 0, so it sorts last
								// and is the first left out.
								floraToMove.Add(new FloraData(0, fieldData[i]));
							}
						}
					}
				}
			}

			if (floraToMove.Count > 0)
			{
				if (save.FieldObjectsData != null)
				{
					foreach (FloraData data in floraToMove)
					{
						save.FieldObjectsData.Remove(data.floraSaveData);	
					}
				}
				
				// Example: level 20 allows 10 slots; with 12 trees the 10 costliest go to the
				// orchard and the two cheapest costs are added to CoinAmount. Below level 18 every
				// cost is credited.
				floraToMove = floraToMove.OrderByDescending(x => x.cost).ToList();
				int orchardLevelFieldsQty = 0;

				foreach (KeyValuePair<int,int> pair in orchardLevelAvailableFieldAmount)
				{
					if (pair.Key <= save.Level)
					{
						orchardLevelFieldsQty = pair.Value;
					}
					else
					{
						break;
					}
				}
				
				for (int i = 0; i < floraToMove.Count; i++)
				{
					if (i < orchardLevelFieldsQty)
					{
						orchardData.Add(floraToMove[i].floraSaveData);
					}
					else
					{
						coastToSubstract += floraToMove[i].cost;
					}
				}
				
				floraToMove.Clear();
			}
			
			save.CoinAmount += coastToSubstract;
			// A null orchard list is stored as empty even when no tree moved.
			save.OrchardObjectsData = orchardData;
		}

		/// <summary>
		/// Appends a bridge entry to lobby data: unlocked with AreasToBuyAvailable set true, or
		/// locked with AreasToBuyAvailable left as it was.
		/// </summary>
		private void UpgradeBridge(Save save)
		{
			bool simpleUnlockBridge = true;
			
			// Both stations remaining means neither was found in field data, or field data was
			// empty and none was looked up.
			if (incomeStationData.ContainsKey("snack_bar") && incomeStationData.ContainsKey("champagne_bar"))
			{
				simpleUnlockBridge = false;
			}
			
			if (save.LobbyObjectsData == null)
			{
				save.LobbyObjectsData = new List<string>();
			}
			
			// Otherwise the bridge still opens when more areas are unlocked than the three added
			// earlier or some area is mid-unlock.
			if (simpleUnlockBridge || (save.UnlockedFieldsAreas != null && 
			                           save.UnlockedFieldsAreas.Count > unlockedAreasIds.Count) || 
			    (save.UnlockingFieldsAreas != null && save.UnlockingFieldsAreas.Count > 0))
			{
				save.LobbyObjectsData.Add(SaveLoadController.BRIDGE_UNLOCKED);
				save.AreasToBuyAvailable = true;
			}
			else
			{
				save.LobbyObjectsData.Add(SaveLoadController.BRIDGE_LOCKED);
			}
		}

		#region StorySaveMethods

		private int GetUnlockedFieldAreas(Save save)
		{
			if (save.UnlockedFieldsAreas == null)
			{
				return 0;
			}

			return save.UnlockedFieldsAreas.Count;
		}

		/// <summary>
		/// Loads the story into _openedChapters, drops chapters whose code is in chaptersToRemove,
		/// strips every occurrence of those codes from the remaining entries and writes the story
		/// back; SaveStory runs even when nothing changed.
		/// </summary>
		private void UpgradeStory(Save save)
		{
			LoadStory(save);

			if (_openedChapters != null && _openedChapters.Count > 0)
			{
				for (int i = 0; i < _openedChapters.Count; i++)
				{
					string chapName = GetChapterCode(_openedChapters[i]);

					if (!string.IsNullOrEmpty(chapName) && chaptersToRemove.Contains(chapName))
					{
						// Stepping i back after RemoveAt keeps the next entry from being skipped.
						_openedChapters.RemoveAt(i);
						i--;
					}
				}
				
				for (int i = 0; i < _openedChapters.Count; i++)
				{
					if (!string.IsNullOrEmpty(_openedChapters[i]))
					{
						foreach (string chapterToRemove in chaptersToRemove)
						{
							if (_openedChapters[i].Contains(chapterToRemove))
							{
								_openedChapters[i] = _openedChapters[i].Replace(chapterToRemove, string.Empty);
							}
						}
					}
				}
			}
			
			SaveStory(save);
		}

		/// <summary>
		/// Returns the fourth '$'-separated field of a chapter entry, so a non-empty entry needs at
		/// least four fields; null or empty is returned unchanged.
		/// </summary>
		private string GetChapterCode(string chapterStr)
		{
			if (!string.IsNullOrEmpty(chapterStr))
			{
				string[] storyDetailSave = chapterStr.Split('$');
				
				return storyDetailSave[(int)CHAPTER_PART_INDEX.NAME];
			}

			return chapterStr;
		}
		
		#endregion
	}
}
