/*
 * Migrates an older Save in place by running five passes from Upgrade and returning the same
 * object. The passes remap the linear tutorial step, widen each client wave group, grant enhanced
 * medicines to higher-level players, rename chapter task types in the story, and trim extra fields
 * from client data in working hospital rooms. The story pass must load the story from the save
 * before editing the shared _openedChapters list and save it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Hospital;
using UnityEngine;

namespace Hospital {
	public class UpgradeUseCase_30 : BaseUpgradeUseCase, IUpgradeUseCase {
		private const string PLANT_FRAME_TAG = "PlantFrame";
		private const string BUILDING_WORKING_STATE = "working";
		private const string ROOM_TYPE = "HospitalRoom";
		private const int ENHANCEMENTS_TIER1_AMOUNT = 1;
		private const int ENHANCEMENTS_TIER2_AMOUNT = 1;
		private const int ENHANCEMENTS_TIER3_AMOUNT = 1;
		private const int MIN_LEVEL_TO_ADD_ENHANCEMENTS = 6;
		private const int MAX_REQUIRED_ITEM_TYPES_TO_CURE = 4;
		private const int BEAUTY_PACK_ELEMENT_BASIC_PARAMS_AMOUNT = 9;
		private const int ROTATABLE_PARAMS_AMOUNT = 4;

		/// <summary>
		/// Maps old tutorial steps to the step the player resumes from. Steps that are not keys
		/// here keep their current tag.
		/// </summary>
		private Dictionary<StepTag, StepTag> stepsMap = new Dictionary<StepTag, StepTag>() {
			{StepTag.rating_intro, StepTag.level_6_part_1_ann},
			{StepTag.magazine_rating, StepTag.level_6_part_1_ann},
			{StepTag.level_6_part_2_ann, StepTag.level_6_part_1_ann},
			{StepTag.magazine_reward, StepTag.level_6_part_1_ann},
			{StepTag.main_gate_redirect_and_tap, StepTag.massage_treatment_intro},
			{StepTag.main_gate_clean, StepTag.massage_treatment_intro},
			{StepTag.guest_house_tap, StepTag.guest_house_intro},
			{StepTag.treatment_general_intro, StepTag.massage_treatment_intro},
			{StepTag.treatment_general_intro_2, StepTag.massage_treatment_intro},
			{StepTag.first_client_entrance_follow, StepTag.massage_treatment_intro},
			{StepTag.guest_house_outro, StepTag.massage_treatment_intro},
			{StepTag.first_client_treatment_follow, StepTag.first_client_speed_up},
		};

		/// <summary>
		/// Substring replacements applied to every opened chapter string, so any "SMALL_TALK_LAST"
		/// becomes "SMALL_TALK".
		/// </summary>
		private Dictionary<string, string> chapterTaskTypeToConvert = new Dictionary<string, string>() {
			{"SMALL_TALK_LAST", "SMALL_TALK"},
		};

		public UpgradeUseCase_30() : base() {
		}

		public Save Upgrade(Save save, bool visitingPurpose) {
			UpdateLinearTutorialStep(save);
			UpdateWaveData(save);
			UpgradeElixirs(save);
			UpgradeStory(save);
			UpgradeRelaxRoomClients(save);

			return save;
		}

		/// <summary>
		/// Groups are separated by '!' and each non-empty group gets two zero fields appended, so
		/// "a^b" becomes "a^b^0^0". Empty groups stay empty, which keeps the separators unchanged
		/// when the groups are joined back.
		/// </summary>
		private void UpdateWaveData(Save save) {
			if (!string.IsNullOrEmpty(save.ClientWaves)) {
				string[] groups = save.ClientWaves.Split('!');
				if (groups != null && groups.Length > 0) {
					for (int i = 0; i < groups.Length; i++) {
						string group = groups[i];
						if (!string.IsNullOrEmpty(group)) {
							string updatedGroup = string.Format("{0}^{1}^{2}", group, 0, 0);
							// Only this group's own slot is changed. The groups are joined back
							// into the save string once all of them are done.
							groups[i] = updatedGroup;
						}
					}
					save.ClientWaves = string.Join("!", groups);
				}
			}
		}

		private void UpgradeStory(Save save) {
			// LoadStory fills _openedChapters from the save and SaveStory writes it back, so edits
			// made between the two calls persist.
			LoadStory(save);

			if (_openedChapters != null && _openedChapters.Count > 0) {
				for (int i = 0; i < _openedChapters.Count; i++) {
					for (int n = 0; n < chapterTaskTypeToConvert.Count; n++) {
						KeyValuePair<string, string> taskPair = chapterTaskTypeToConvert.ElementAt(n);
						
						// Replace changes every occurrence in the chapter string. The result no
						// longer contains the key, so running the pass again changes nothing.
						if (_openedChapters[i].Contains(taskPair.Key)) {
							_openedChapters[i] = _openedChapters[i].Replace(taskPair.Key, taskPair.Value);
						}
					}
					
				}
			}

			SaveStory(save);
		}

		private void UpdateLinearTutorialStep(Save save) {
			string oldStepName = save.LinearTutorialStepTag;
			try {
				// Enum.Parse throws on a null or unknown name. The catch logs the error and leaves
				// the stored tag as it was.
				StepTag oldStepTag = (StepTag) Enum.Parse(typeof(StepTag), oldStepName);
				if (stepsMap.ContainsKey(oldStepTag)) {
					save.LinearTutorialStepTag = stepsMap[oldStepTag].ToString();
				}
			} catch (Exception e) {
				Debug.LogError(e.Message);
			}
		}

		private void UpgradeElixirs(Save save) {
			// Each Elixirs entry must be "key+amount" with integer parts. A repeated key would
			// make Add throw.
			if (save.Level >= MIN_LEVEL_TO_ADD_ENHANCEMENTS) {
				Dictionary<int, int> resources = new Dictionary<int, int>();
				if (save.Elixirs != null && save.Elixirs.Count > 0) {
					save.Elixirs.ForEach(x => {
						String[] items = x.Split('+');
						resources.Add(int.Parse(items[0]), int.Parse(items[1]));
					});
				}

				List<MedicineDatabaseEntry> enhancedInfoList = ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Enhanced);

				if (enhancedInfoList != null && enhancedInfoList.Count > 0) {
					foreach (MedicineDatabaseEntry info in enhancedInfoList) {
						if (info is EnhancedResourceInfo) {
							EnhancedResourceInfo enhancedInfo = (EnhancedResourceInfo) info;
							MedicineRef medicineRef = enhancedInfo.GetMedicineRef();
							if (enhancedInfo != null && medicineRef != null) {
								// Keys encode type*100+id, so type 2 with id 5 gives key 205. A
								// missing key is created at zero before the grant is added.
								if (!resources.ContainsKey((int) medicineRef.type * 100 + medicineRef.id)) {
									resources.Add((int) medicineRef.type * 100 + medicineRef.id, 0);
								}

								// A tier other than 1, 2 or 3 adds nothing, but the zero entry
								// created above still ends up in the rebuilt list.
								switch (enhancedInfo.tier) {
									case 1:
										resources[(int) medicineRef.type * 100 + medicineRef.id] += ENHANCEMENTS_TIER1_AMOUNT;
										break;
									case 2:
										resources[(int) medicineRef.type * 100 + medicineRef.id] += ENHANCEMENTS_TIER2_AMOUNT;
										break;
									case 3:
										resources[(int) medicineRef.type * 100 + medicineRef.id] += ENHANCEMENTS_TIER3_AMOUNT;
										break;
								}
							}
						}
					}
				}

				// The list is rebuilt from the dictionary in its enumeration order, with one
				// "key+amount" string per key.
				if (resources != null && resources.Count > 0) {
					save.Elixirs = new List<string>();
					for (int i = 0; i < resources.Count; i++) {
						save.Elixirs.Add(resources.ElementAt(i).Key + "+" + resources.ElementAt(i).Value);
					}
				}
			}
		}

		/// <summary>
		/// Each object string is split on '/': field 0 holds '$'-separated parameters whose first
		/// value is the prefab name, field 2 is the building state and field 4 is the client data.
		/// </summary>
		private void UpgradeRelaxRoomClients(Save save) {
			List<string> fieldObjectsData = save.FieldObjectsData;
			if (save.FieldObjectsData != null && save.FieldObjectsData.Count > 0) {
				for (int i = 0; i < save.FieldObjectsData.Count; i++) {
					string[] objectData = fieldObjectsData[i].Split('/');
					if (objectData.Length >= ROTATABLE_PARAMS_AMOUNT) {
						string[] elementParams = objectData[0].Split('$');
						if (elementParams.Length > 0) {
							Rotations rotations = HospitalAreasMapController.Map.GetPrefabInfo(elementParams[0]);
							if (rotations != null) {
								RotatableObject roomController = rotations.infos.roomController;
								Type objectType = roomController.GetType();
								// The switch compares the full runtime type name of the room
								// controller with ROOM_TYPE.
								string roomType = objectType.ToString();
								switch (roomType) {
									case ROOM_TYPE:
										string item = objectData[4];
										if (!string.IsNullOrEmpty(item)) {
											string str = string.Empty;
											if (objectData[2] == BUILDING_WORKING_STATE) {
												str = UpgradeSingleClientNeededItems(objectData[4]);
											}

											if (!string.IsNullOrEmpty(str)) {
												// Replace swaps every occurrence of the old client
												// data within the whole object string.
												save.FieldObjectsData[i] = save.FieldObjectsData[i].Replace(item, str);
											}
										}
										break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks nested delimiters: it splits on '?' and needs exactly 5 parts, splits part 4 on
		/// '!' and takes element 6, splits that on '&gt;' and takes part 1, then splits on '&amp;'
		/// into items of '*'-separated fields. Any mismatch in this structure returns the input
		/// unchanged.
		/// </summary>
		private string UpgradeSingleClientNeededItems(string str) {
			if (!string.IsNullOrEmpty(str)) {
				List<string> strSplit = str.Split('?').ToList();
				if (strSplit.Count == 5 && !string.IsNullOrEmpty(strSplit[4])) {
					string[] itemSplit1 = strSplit[4].Split('!');
					if (itemSplit1.Length > 6 && !string.IsNullOrEmpty(itemSplit1[6])) {
						string[] itemSplit2 = itemSplit1[6].Split('>');
						if (itemSplit2.Length >= 2 && !string.IsNullOrEmpty(itemSplit2[1])) {
							string[] items = itemSplit2[1].Split('&');
							if (items.Length > 0) {
								for (int i = 0; i < items.Length; i++) {
									if (!string.IsNullOrEmpty(items[i])) {
										string[] itemElements = items[i].Split('*');
										// Items with more than 9 fields keep at most their first
										// 13. An item with 15 fields is cut to 13, while one with
										// 11 fields is rebuilt unchanged.
										if (itemElements.Length > BEAUTY_PACK_ELEMENT_BASIC_PARAMS_AMOUNT) {
											StringBuilder basicParams = new StringBuilder();
											int iterationsCount = Math.Min(itemElements.Length, BEAUTY_PACK_ELEMENT_BASIC_PARAMS_AMOUNT + MAX_REQUIRED_ITEM_TYPES_TO_CURE);
											for (int j = 0; j < iterationsCount; j++) {
												basicParams.Append(itemElements[j]);
												if (j < iterationsCount - 1) {
													basicParams.Append("*");
												}
											}

											// Replaces every occurrence of the original item text
											// in the full string, which is then returned.
											str = str.Replace(items[i], basicParams.ToString());
										}
									}
								}
							}
						}
					}
				}
			}

			return str;
		}
	}
}
