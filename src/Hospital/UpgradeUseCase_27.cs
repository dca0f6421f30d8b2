/*
 * Upgrades a Save in place by rewriting its delimited strings; Upgrade runs six passes in a fixed
 * order and returns the same instance. The client passes add fields to room and lobby client
 * strings, including an auto-discard time of 8 hours plus the time elapsed since the save. The
 * collectable pass turns the reward entries of every area's objects into CollectableType names,
 * and another pass deletes certain relax huts from the field objects. The story pass edits the
 * chapter lists between LoadStory and SaveStory, and the last pass remaps the linear tutorial
 * step. Most edits use string.Replace on the whole entry, so every occurrence of the old text is
 * rewritten.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Hospital
{
	public class UpgradeUseCase_27 : BaseUpgradeUseCase, IUpgradeUseCase
	{
		#region Fields

		private const int DEFAULT_AUTO_DISCARD_TIME 	= 8 * 3600; // 28800 sec, 8 hours
		/// <summary>
		/// AddNewBedTime inserts this value, formatted with "n2", as the new third '?' field of a
		/// room client string.
		/// </summary>
		private const int DEFAULT_CURRENT_BED_SPAWN_TIME = 0;

		/// <summary>
		/// Compared with '/' field 2 of a field object; only rooms in this state get their client's
		/// auto-discard time moved.
		/// </summary>
		private const string BUILDING_WORKING_STATE 	= "working";
		/// <summary>
		/// Compared with the runtime type string of the room controller in UpgradeRelaxRoomClients.
		/// </summary>
		private const string BUILDING_TAG 				= "HospitalRoom";
		/// <summary>
		/// Followed by a number from RELAX_HUT_INDEXES, this prefix names the field objects that
		/// UpgradePremiumSuitsAvailability deletes.
		/// </summary>
		private const string RELAX_HUT_TAG				= "RelaxRoom";

		/// <summary>
		/// Reward names that map straight to a CollectableType; both spellings of coins give Coin.
		/// Any other name is treated as a medicine reference.
		/// </summary>
		private Dictionary<string, CollectableData.CollectableType> collectableConversionDict = new Dictionary<string, CollectableData.CollectableType>()
		{
			{"Exp", CollectableData.CollectableType.Exp},
			{"coins", CollectableData.CollectableType.Coin},
			{"Coins", CollectableData.CollectableType.Coin}
		};

		/// <summary>
		/// Positions in a chapter string split on '$': field 3 holds the chapter code and field 13
		/// holds the '%'-separated quests.
		/// </summary>
		private enum CHAPTER_PART_INDEX
		{
			NAME 	= 3,
			QUESTS 	= 13,
		}

		/// <summary>
		/// Positions in a quest split on '*'. SetChapterClaimState copies field 2 (amount) into
		/// field 3 (progress), writing these positions as the literals 2 and 3.
		/// </summary>
		private enum CHAPTER_TASK_PART_INDEX
		{
			Amount 		= 2,
			Progress 	= 3
		}

		#endregion

		#region Relax Huts

		/// <summary>
		/// Numbers appended to RELAX_HUT_TAG. For example, an entry whose first '$' field is
		/// RelaxRoom4 is removed, while RelaxRoom3 is kept.
		/// </summary>
		private int[] RELAX_HUT_INDEXES = 
		{
			1, 
			2, 
			4, 
			5, 
			8, 
			6};

		#endregion

		#region  Chapter Overview Bug Fix

		// Since there is no guarantee that the previous tasks are the ones that 
		// require the override this needs to be checked later when the chapter overview is done
		private Dictionary<string, List<string>> chaptersTaskRemoveDisc = new Dictionary<string, List<string>>()
		{
			// task types are based on the IPlannedTask.type
			{ "josh_c1_lvl3", 	new List<string>() {"PRODUCTION_BUILDING"}}
		};

		/// <summary>
		/// The quests of these chapter codes are all marked done, and their state becomes $Claim%
		/// in UpgradeStory.
		/// </summary>
		private List<string> chaptersToComplete = new List<string>()
		{
			"diah_c2_lvl4",
			"diah_c3_lvl7",
			"josh_c2_lvl5",
			"josh_c3_lvl8",
			"mia_c1_lvl6",
			"mia_c2_lvl7"
		};

		/// <summary>
		/// Maps an old chapter code to its new code. No value is also a key, so the second renaming
		/// pass in UpgradeStory cannot rename a code twice.
		/// </summary>
		private Dictionary< string, string> chapterCodesToConvert = new Dictionary<string, string> ()
		{
			{"diah_c2_lvl4", "diah_c2_lvl6"},
			{"josh_c2_lvl5", "josh_c2_lvl4"},
			{"josh_c3_lvl8", "josh_c3_lvl9"},
			{"mia_c1_lvl6", "mia_c1_lvl5"},
			{"mia_c2_lvl7", "mia_c2_lvl8"}
		};

		/// <summary>
		/// State tokens together with their '$' and '%' delimiters, searched in this order; the
		/// first one found is replaced by $Claim%, so the delimiters survive.
		/// </summary>
		private List<string> allChapterStates = new List<string>()
		{
			"$Default%",
			"$Claim%",
			"$Epilogue%",
			"$InProgress%",
			"$Intro%",
			"$Teaser%",
			"$Thx%"
		};

		#endregion

		#region  Tutorial Shuffle

		/// <summary>
		/// Maps a saved LinearTutorialStepTag to the StepTag whose name replaces it. Tags such as
		/// name_spa_intro and rating_intro map to themselves. A tag missing from the map stays as
		/// it is and is only logged.
		/// </summary>
		Dictionary<string, StepTag> tutorialStepMap = new Dictionary<string, StepTag>()
		{
			{"fp_instructions_level2_2", 								StepTag.name_spa_intro},
			{"massage_treatment_tap_lvl_2_2", 						  	StepTag.name_spa_intro},
			{"massage_add_to_queue_3", 								  	StepTag.name_spa_intro},
			{"massage_speed_up_3", 									  	StepTag.name_spa_intro},
			{"massage_collect_reward_3", 							  	StepTag.name_spa_intro},
			{"name_spa_intro", 											StepTag.name_spa_intro},
			{"name_spa", 												StepTag.name_spa_intro},
			{"name_spa_outro", 											StepTag.name_spa_intro},
			{"hair_product_maker_intro", 								StepTag.magazine_lvl_4},
			{"hair_product_maker_shop_arrow", 							StepTag.magazine_lvl_4},
			{"hair_product_maker_production_section", 					StepTag.magazine_lvl_4},
			{"hair_product_maker_build_start", 							StepTag.magazine_lvl_4},
			{"hair_product_maker_build_confirm", 						StepTag.magazine_lvl_4},
			{"hair_product_maker_build_speed_up", 						StepTag.magazine_lvl_4},
			{"hair_product_maker_build_end", 							StepTag.magazine_lvl_4},
			{"hair_product_maker_production_infographic", 				StepTag.magazine_lvl_4},
			{"hair_product_maker_select", 								StepTag.magazine_lvl_4},
			{"regenerating_shampoo_start", 								StepTag.magazine_lvl_4},
			{"regenerating_shampoo_2_start", 							StepTag.magazine_lvl_4},
			{"regenerating_shampoo_3_start", 							StepTag.magazine_lvl_4},
			{"regenerating_shampoo_speed_up", 							StepTag.magazine_lvl_4},
			{"regenerating_shampoo_collect", 							StepTag.magazine_lvl_4},
			{"hair_salon_treatment_tap_lvl_3_required_shampoo", 		StepTag.magazine_lvl_4},
			{"hair_salon_add_to_queue_4", 								StepTag.magazine_lvl_4},
			{"tip_treat_guests", 										StepTag.magazine_lvl_4},
			{"magazine_lvl_3", 											StepTag.magazine_lvl_4},
			{"magazine_lvl_3_response", 								StepTag.magazine_lvl_4_response},
			{"flowers_intro", 											StepTag.level_4_part_1},
			{"flowers_infographic", 									StepTag.level_4_part_1},
			{"level_4_part_2", 											StepTag.level_4_part_1},
			{"level_5", 												StepTag.level_5_intro_part_1},
			{"level_5_martha_limo", 									StepTag.level_5_intro_part_1},
			{"level_5_start_martha", 									StepTag.level_5_intro_part_1},
			{"level_5_start_ann", 										StepTag.level_5_intro_part_1},
			{"small_visit_martha", 										StepTag.level_5_intro_part_1},
			{"martha_welcome", 											StepTag.level_5_intro_part_1},
			{"small_visit_beautique", 									StepTag.level_5_intro_part_1},
			{"beautique_close", 										StepTag.level_5_intro_part_1},
			{"thanks_for_visiting_martha", 								StepTag.level_5_intro_part_1},
			{"martha_spa_close", 										StepTag.level_5_intro_part_1},
			{"add_more_friends_ann", 									StepTag.level_5_intro_part_1},
			{"start_josh_chapter_hint_lvl5", 							StepTag.level_5_intro_part_1},
			{"free_diamonds_tutorial_1", 								StepTag.level_5_intro_part_1},
			{"free_diamonds_iap_shop_arrow", 							StepTag.level_5_intro_part_1},
			{"free_diamonds_tutorial_2", 								StepTag.level_5_intro_part_1},
			{"rating_intro", 											StepTag.rating_intro},
			{"magazine_rating", 										StepTag.rating_intro},
			{"level_6_part_1_martha", 									StepTag.rating_intro},
			{"level_6_part_2_martha", 									StepTag.rating_intro},
			{"level_6_part_1_ann", 										StepTag.rating_intro},
			{"level_6_part_2_ann", 										StepTag.rating_intro},
			{"level_6_relax_zone_open_shop", 							StepTag.level_5_start_martha},
			{"level_6_relax_start_newly_unlocked", 						StepTag.level_5_start_martha},
			{"level_6_follow_vip", 										StepTag.level_5_start_martha},
			{"level_6_first_vip_intro", 								StepTag.level_5_start_martha},
			{"level_6_tap_relax_zone", 									StepTag.level_5_start_martha},
			{"level_6_vip_outro_ann_part_1", 							StepTag.level_5_start_martha},
			{"level_6_vip_outro_ann_part_2", 							StepTag.level_5_start_martha},
			{"level_7_start_ann", 										StepTag.level_5_start_martha},
			{"level_8_chitchat_intro", 									StepTag.level_8_ann_start},
		};

		#endregion

		public UpgradeUseCase_27 ()
		{
		}

		/// <summary>
		/// Every pass mutates save directly. UpgradeRelaxRoomClients reads '/' fields 2 and 3 of
		/// the field objects before UgradeCollectables may append a '/' to short entries, and the
		/// relax huts are deleted after both passes have visited them.
		/// </summary>
		public Save Upgrade(Save save, bool visitingPurpose)
		{
			UpgradeRelaxRoomClients(save);
			UpgradeLobbyClients(save);
			UgradeCollectables (save);
			UpgradePremiumSuitsAvailability (save);
			UpgradeStory (save);
			UpgradeTutorialSteps (save);

			return save;
		}

		private void UpgradeTutorialSteps(Save save)
		{
			try
			{
				// A null tag makes Dictionary.ContainsKey throw ArgumentNullException, which lands
				// in the catch below and is only logged.
				if (tutorialStepMap.ContainsKey (save.LinearTutorialStepTag)) 
				{
					StepTag newTag = tutorialStepMap [save.LinearTutorialStepTag];
					// Stores the enum name, so a saved magazine_lvl_3 becomes magazine_lvl_4.
					save.LinearTutorialStepTag = newTag.ToString (); // reassign 
					DoAdditionalUseCaseOnStep (newTag,save);
				} 
				else 
				{
					Debug.LogError (String.Format ("TAG {0} not present in map", save.LinearTutorialStepTag));
				}

			}
			catch (Exception e) 
			{
				Debug.LogError (string.Format ("[UpgradeUseCase_27.cs] " + e));
			}

		}

		private void DoAdditionalUseCaseOnStep(StepTag stepTag, Save save)
		{
		}

		private void UpgradeRelaxRoomClients(Save save)
		{
			// Time elapsed since the save, clamped to zero so that a save stamped later than the
			// server clock adds nothing.
			var diff = ServerTime.getTime () - save.saveDateTime;
			if (diff < 0d) {
				diff = 0d;
			}

			var fieldObjectList = save.FieldObjectsData;
			if (save.FieldObjectsData != null && save.FieldObjectsData.Count > 0)
			{
				// for each rotatable
				for (int i = 0; i < save.FieldObjectsData.Count; i++)
				{
					// A field object reads tag$location/rotation/state/client/...; this method
					// uses only the tag in field 0, the state in field 2 and the client in field
					// 3.
					var rotatableStrParts = fieldObjectList [i].Split ('/');

					if (rotatableStrParts.Length > 0) 
					{
						// for the actual rotatable part
						var rotatableInfoParts = rotatableStrParts [0].Split ('$');
						if (rotatableInfoParts.Length > 0) 
						{
							var rotatableInfo = HospitalAreasMapController.Map.GetPrefabInfo(rotatableInfoParts[0]);
							if (rotatableInfo != null) {
	
								var rotatableController = rotatableInfo.infos.roomController;
									

								// Only controllers whose runtime type string equals BUILDING_TAG
								// are upgraded; every other type falls through untouched.
								switch (rotatableController.GetType().ToString ())
								{
									// if there is a building with a client in it...
									case BUILDING_TAG:
										// the actual client portion of the rotatable
										var clientStr = rotatableStrParts [3];
										if (!string.IsNullOrEmpty (clientStr)) {
											// get upgraded client string
											var upgradedClientStr = string.Empty;
											// UpgradeSingleClient has to run before AddNewBedTime,
											// because it only acts on a client string with exactly
											// four '?' parts and AddNewBedTime makes that five.
											if (rotatableStrParts [2].Equals (BUILDING_WORKING_STATE)) {
												upgradedClientStr = UpgradeSingleClient (rotatableStrParts [3], diff);
												upgradedClientStr = AddNewBedTime (upgradedClientStr);
											}
											else {
												upgradedClientStr = AddNewBedTime (rotatableStrParts [3]);
											}

											// overwrite client string if its not empty 
											if (!string.IsNullOrEmpty (upgradedClientStr)) {
												// Replace rewrites every occurrence of the old
												// client text within the whole entry.
												save.FieldObjectsData [i] = save.FieldObjectsData [i].Replace (
													clientStr,
													upgradedClientStr);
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

		private void UpgradeLobbyClients(Save save)
		{
			// The same clamped elapsed time used for room clients.
			var diff = ServerTime.getTime () - save.saveDateTime;
			if (diff < 0d) {
				diff = 0d;
			}

			var updateSb = new StringBuilder ();

			if (!string.IsNullOrEmpty (save.LobbyPatients)) {
				// Lobby clients are separated by '?' and their fields by '!'. Field 6 holds the
				// '@'-separated data that receives the auto-discard time.
				var upgradedClientStr = save.LobbyPatients.Split ('?');

				if (upgradedClientStr != null && upgradedClientStr.Length > 0) {
					for (int i = 0; i < upgradedClientStr.Length; i++) {

						var clientStr = upgradedClientStr [i];

						if (!string.IsNullOrEmpty (clientStr)) {
							var clientParams = upgradedClientStr [i].Split ('!');

							// Empty entries, and entries with fewer than seven '!' fields, are not
							// appended, so they disappear from the rebuilt LobbyPatients.
							if (clientParams.Length > 6) {
								var defaultAutoDiscardTime = clientParams[6];
								var updateDefaultAutoDiscardTime = AddClientDefaultAutoDiscardTime (clientParams[6], diff);

								upgradedClientStr [i] = upgradedClientStr [i].Replace (defaultAutoDiscardTime, updateDefaultAutoDiscardTime);

								updateSb.Append (upgradedClientStr[i]);
								if (i < upgradedClientStr.Length - 1) {
									updateSb.Append("?");
								}
							}
						}
					}
				}
			}

			// A null or empty LobbyPatients becomes an empty string.
			save.LobbyPatients = updateSb.ToString ();
		}

		/// <summary>
		/// Expects a room client string with exactly four '?' parts. Part 3 is '!'-separated, and
		/// its field 6 gets the new auto-discard time. A string of any other shape is returned
		/// unchanged.
		/// </summary>
		private string UpgradeSingleClient(string str, double timePassed)
		{
			var clientParts = str.Split ('?').ToList ();

			if (clientParts.Count == 4)
			{
				var clientSaveParams = clientParts[3];

				if (!string.IsNullOrEmpty(clientSaveParams)) {
					var clientParams = clientSaveParams.Split ('!');

					if (clientParams.Length > 6) {
						var defaultAutoDiscardTime = clientParams[6];
						var updateDefaultAutoDiscardTime = AddClientDefaultAutoDiscardTime (clientParams[6], timePassed);

						str = str.Replace(defaultAutoDiscardTime, updateDefaultAutoDiscardTime);
					}
				}
			}

			return str;
		}

		/// <summary>
		/// Inserts the default bed spawn time after the second '?' part. For example, "a?b?c?d"
		/// becomes "a?b?0.00?c?d" under a culture that uses '.' as the decimal separator. A string
		/// with no '?' is returned unchanged.
		/// </summary>
		private string AddNewBedTime(string str)
		{
			var clientParts = str.Split ('?').ToList ();

			if (clientParts != null && clientParts.Count > 0) {
				var newData = new StringBuilder ();

				for (int i = 0; i < clientParts.Count; i++) {
					newData.Append (clientParts [i]);
					if (i < clientParts.Count - 1) {
						newData.Append ("?");
					}
					if (i == 1) {
						newData.Append (DEFAULT_CURRENT_BED_SPAWN_TIME.ToString("n2"));
						newData.Append ("?");
					}
				}

				return newData.ToString ();
			}

			return str;
		}

		/// <summary>
		/// Replaces '@' field 4 with two copies of T, where T is timePassed + 28800 written in
		/// invariant culture, so the result has one more field. For example, with timePassed 100,
		/// "a@b@c@d@e@f" becomes "a@b@c@d@28900@28900@f". With fewer than five fields nothing
		/// changes.
		/// </summary>
		private string AddClientDefaultAutoDiscardTime(string saveString, double timePassed)
		{
			if (!string.IsNullOrEmpty (saveString)) {
				var newSaveString = new StringBuilder ();
				var paramList = saveString.Split ('@');

				if (paramList != null && paramList.Length > 0) {

					for (int i = 0; i < paramList.Length; i++) {

						newSaveString.Append (i == 4 ? 
							string.Format ("{0}@{1}", 
								(timePassed + DEFAULT_AUTO_DISCARD_TIME).ToString (CultureInfo.InvariantCulture), 
								(timePassed + DEFAULT_AUTO_DISCARD_TIME).ToString (CultureInfo.InvariantCulture))
							: 
							paramList [i]);
						
						if (i < paramList.Length - 1) {
							newSaveString.Append ("@");
						}
					}

					return newSaveString.ToString ();
				}
			}

			return saveString;
		}

		/// <summary>
		/// Applies the same rewrite to the object lists of all five areas; a null or empty list is
		/// skipped.
		/// </summary>
		private void UgradeCollectables(Save save)
		{
			// upgrade all collectables in all areas
			UpgradeCollectableInArea (save.FieldObjectsData);
			UpgradeCollectableInArea (save.MudObjectsData);
			UpgradeCollectableInArea (save.SeaObjectsData);
			UpgradeCollectableInArea (save.LobbyObjectsData);
			UpgradeCollectableInArea (save.UniversalObjectsData);
		}

		/// <summary>
		/// Each entry is split on ';'. The first part is split on '/', and its field 4, when
		/// present, holds '&amp;'-separated "amount!name" rewards.
		/// </summary>
		private void UpgradeCollectableInArea(List<string> areaRotatables)
		{
			if (areaRotatables != null && areaRotatables.Count > 0) {
				for (int i = 0; i < areaRotatables.Count; i++) {
					var rotatableStrParts = areaRotatables [i].Split (';');

					if (rotatableStrParts.Length > 0) 
					{
						// for rotatable part
						var rotatablePropertyParts = rotatableStrParts [0].Split ('/');

						if (rotatablePropertyParts.Length > 0) {
							
							
							// With fewer than five '/' fields the entry has no reward field yet. A
							// '/' is appended to the text before the first '@' of the object part,
							// so "A/B/C" becomes "A/B/C/".
							if (rotatablePropertyParts.Length < 5) 
							{
								// this is the older version of the collectable 
								// needs a default prop
								var rotatableInfoParts = rotatableStrParts[0].Split ('@');
								if(rotatableInfoParts != null && rotatableInfoParts.Length > 0)
								{
									var toReplace = rotatableInfoParts[0];
									var updateRotatableParams = string.Format ("{0}/", rotatableInfoParts[0]);

									areaRotatables [i] = areaRotatables[i].Replace (toReplace, updateRotatableParams);
								}
							}
							else 
							{

								// collectable prop
								var collectables = rotatablePropertyParts [4];
								if (!string.IsNullOrEmpty (collectables)) {
									// cache the container to store the new data
									var updateCollectablesSb = new StringBuilder ();

									var collectablePartList = collectables.Split ('&');

									if(collectablePartList != null && collectablePartList.Length > 0)
									{
										for (int j = 0; j < collectablePartList.Length; j++) 
										{

											var collectableTypeParts = collectablePartList [j].Split ('!');

											// Only "amount!name" pairs with an integer amount and
											// a non-empty name are rewritten. Every other piece is
											// dropped from the new reward field.
											if (collectableTypeParts != null && collectableTypeParts.Length == 2) {
												
												var val = 0;

												if (int.TryParse (collectableTypeParts [0], out val)) 
												{
													// If the type to convert is not empty conver it
													if (!string.IsNullOrEmpty(collectableTypeParts[1]))
													{
														// experience and coins map directly to a collectable type
														if (collectableConversionDict.ContainsKey(collectableTypeParts[1])) 
														{
															// The enum is appended by its name, so "3!Coins"
															// becomes "Coin!3!&". The trailing '!' leaves an
															// empty third field.
															updateCollectablesSb.Append (collectableConversionDict [collectableTypeParts [1]]);
															updateCollectablesSb.Append ("!");
															updateCollectablesSb.Append (val);
															updateCollectablesSb.Append ("!");
															updateCollectablesSb.Append ("&");
														}
														// in any other case this is a medicine type and we need to conver it whatever it is
														else 
														{
															// A medicine reward becomes
															// "MedicineItem!amount!reference&". A name that
															// MedicineRef.ParseWithCheck rejects is dropped.
															var medicineRef = MedicineRef.ParseWithCheck (collectableTypeParts [1]);

															if (medicineRef != null) 
															{
																updateCollectablesSb.Append (CollectableData.CollectableType.MedicineItem);
																updateCollectablesSb.Append ("!");
																updateCollectablesSb.Append (val);
																updateCollectablesSb.Append ("!");
																updateCollectablesSb.Append (medicineRef.ToString());
																updateCollectablesSb.Append ("&");
															}
														}
													}
												}
											}
										}

										// update the collectables with the new type
										var updateCollectables = areaRotatables [i].Replace (collectables, updateCollectablesSb.ToString ());

										areaRotatables [i] = updateCollectables;
									}
								}
							}
						}

					}
				}
			}
		}

		/// <summary>
		/// Walks the list backwards, so RemoveAt(i) never shifts entries that have not been visited
		/// yet.
		/// </summary>
		private void UpgradePremiumSuitsAvailability(Save save)
		{
			var fieldObjectList = save.FieldObjectsData;
			if(fieldObjectList!=null && fieldObjectList.Count>0)
			{
				string rotatableInfo;
				// for each rotatable
				for (int i = fieldObjectList.Count - 1; i >= 0; i--)
				{
					// Only the text before the first '$', the object tag, is tested. Removing
					// RELAX_HUT_TAG from it leaves the number that is compared with
					// RELAX_HUT_INDEXES.
					rotatableInfo = fieldObjectList [i].Split ('$')[0];
					if (rotatableInfo.Contains(RELAX_HUT_TAG))
					{
						rotatableInfo = rotatableInfo.Replace (RELAX_HUT_TAG, string.Empty);
						for (int j = 0; j < RELAX_HUT_INDEXES.Length; j++) 
						{
							if (rotatableInfo.Equals (RELAX_HUT_INDEXES [j].ToString ())) 
							{
								save.FieldObjectsData.RemoveAt (i);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Edits _openedChapters and _completedChapters between LoadStory(save) and
		/// SaveStory(save). Opened chapters get a first pass that strips tasks, marks chapters
		/// complete and renames them, then a second renaming pass. Completed chapter codes are
		/// renamed in place.
		/// </summary>
		private void UpgradeStory(Save save)
		{
			LoadStory(save);

			if (_openedChapters != null && _openedChapters.Count > 0) 
			{
				for (int i = 0; i < _openedChapters.Count; i++) 
				{
					var chapterCode = GetChapterCode (_openedChapters [i]);

					if (!string.IsNullOrEmpty (chapterCode)) 
					{
						// if there is a task types we start to remove
						if (chaptersTaskRemoveDisc.ContainsKey (chapterCode)) {
							foreach (var taskToRemove in chaptersTaskRemoveDisc [chapterCode]) {
								// chapterCode was read before any edits in this iteration, so all
								// three lookups use the old code; renaming last keeps the lookups
								// above valid.
								_openedChapters [i] = RemoveChapterTask (_openedChapters [i], taskToRemove);
							}
						}

						// if there is a chapter to complete it means there is no more tasks in the chapter
						// complete it means all tasks are completed
						if (chaptersToComplete.Contains (chapterCode)) 
						{
							// this is done by simply changing its state to claimed
							_openedChapters [i] = SetChapterClaimState (_openedChapters [i]);
						}

						// if the name of the chapter needs to be changed that means its pretty much broken somehow
						// and its current state will prevent game to proceed
						if (chapterCodesToConvert.ContainsKey (chapterCode)) {

							var newName = chapterCodesToConvert [chapterCode];

							_openedChapters [i] = _openedChapters [i].Replace (chapterCode, newName);

						}
					}
				}

				// The second pass renames the first key found anywhere in the chapter string,
				// which also catches old codes outside field 3.
				for (int i = 0; i < _openedChapters.Count; i++) 
				{
					var chapterCode = GetChapterCode (_openedChapters [i]);

					if (!string.IsNullOrEmpty (_openedChapters [i])) {

						foreach (var chapter in chapterCodesToConvert) {

							if (_openedChapters [i].Contains (chapter.Key)) {

								_openedChapters [i] = _openedChapters [i].Replace (chapter.Key, chapter.Value);
								break;
							}
						}
					}
				}
					
			}

			// completed chapter codes were also changed
			var updateCompletedChapterCodes = new List<string> ();
			// Completed chapters are stored as bare codes, so the whole entry is swapped for its
			// new code.
			if (_completedChapters != null && _completedChapters.Count > 0) 
			{
				for (int i = 0; i < _completedChapters.Count; i++) 
				{
					var chapterCode = _completedChapters [i];
					if (chapterCodesToConvert.ContainsKey (chapterCode)) {

						var newChapterCode = chapterCodesToConvert [chapterCode];
						_completedChapters [i] = newChapterCode;

					}
				}
			}

			SaveStory (save);
		}

		/// <summary>
		/// Keeps only the '%' quests of field 13 that do not contain taskTypeToRemove. For example,
		/// "q1 PRODUCTION_BUILDING%q2" becomes "q2". A null or empty chapterStr is returned
		/// unchanged.
		/// </summary>
		protected string RemoveChapterTask(string chapterStr, string taskTypeToRemove)
		{
			if(!string.IsNullOrEmpty(chapterStr))
			{
				var chapterParts = chapterStr.Split ('$');
				var questParts = chapterParts[(int)CHAPTER_PART_INDEX.QUESTS].Split('%');

				var allTasks = string.Empty;
				var taskSb = new StringBuilder ();

				for (int i = 0; i < questParts.Length; i++) {
					if (!questParts [i].Contains (taskTypeToRemove)) {
						allTasks = string.Format ("{0}{1}{2}", allTasks, questParts [i], "%");
					}
				}

				// remove the last % access
				if (!string.IsNullOrEmpty (allTasks)) {
					// When every quest contained the type, allTasks stays empty and chapterStr is
					// returned unchanged.
					if (allTasks [allTasks.Length - 1] == '%') {
						allTasks = allTasks.Remove (allTasks.Length - 1, 1);
					}

					// Index 13 equals CHAPTER_PART_INDEX.QUESTS. Replace rewrites every occurrence
					// of the old quest text in the chapter string.
					chapterStr = chapterStr.Replace (chapterParts [13], allTasks);
				}
			}

			return chapterStr;
		}

		/// <summary>
		/// Marks every quest done by setting its progress to its amount, rebuilds field 13, and
		/// then swaps the first state token found for $Claim%.
		/// </summary>
		private string SetChapterClaimState(string chapterStr)
		{
			if(!string.IsNullOrEmpty(chapterStr))
			{
				var chapterParts = chapterStr.Split('$');

				// set the progress of allt he tasks to their amount
				var questsParts = chapterParts [(int)CHAPTER_PART_INDEX.QUESTS].Split ('%');

				var updateAllQuestsStr = string.Empty;
				// for each quest part
				for (int i = 0; i < questsParts.Length; i++) {

					var updateQuestStr = new StringBuilder ();
					if (!string.IsNullOrEmpty (questsParts [i])) {
						var questPropParts = questsParts [i].Split ('*');

						if(questPropParts != null && questPropParts.Length > 0)
						{
							for(int j =0; j< questPropParts.Length; j++)
							{
								// Progress takes the value of amount, so "a*b*5*2" becomes
								// "a*b*5*5".
								if(j == 3){
									updateQuestStr.Append (questPropParts [2]);
								}
								else{
									updateQuestStr.Append (questPropParts [j]);
								}

								if(j < questPropParts.Length - 1){
									updateQuestStr.Append("*");
								}
							}
						}

					}

					// Empty quests, such as the one after a trailing '%', are kept as empty parts
					// between separators.
					updateAllQuestsStr = string.Format ("{0}{1}{2}", updateAllQuestsStr, updateQuestStr.ToString (), "%");
				}

				// remove the last % access
				if (!string.IsNullOrEmpty (updateAllQuestsStr)) 
				{
					// remvoe the last % part if that's really there
					if (updateAllQuestsStr [updateAllQuestsStr.Length - 1] == '%') {
						updateAllQuestsStr = updateAllQuestsStr.Remove (updateAllQuestsStr.Length - 1, 1);
					}
	
					// replace field with its value
					chapterStr = chapterStr.Replace (chapterParts [13], updateAllQuestsStr);
				}

				// change the state
				for (int i = 0; i < allChapterStates.Count; i++) 
				{
					// Tokens are tried in allChapterStates order, and only the first match is
					// replaced.
					if (chapterStr.Contains (allChapterStates [i])) 
					{
						chapterStr = chapterStr.Replace (allChapterStates [i], "$Claim%");
						break;
					}
				}

			}
			return chapterStr;
		}
			
		/// <summary>
		/// Returns '$' field 3 of a chapter string. A null or empty string is returned as is.
		/// </summary>
		private string GetChapterCode(string chapterStr)
		{
			if(!string.IsNullOrEmpty(chapterStr))
			{
				var chapterParts = chapterStr.Split ('$');
				return chapterParts [(int)CHAPTER_PART_INDEX.NAME];	
			}

			return chapterStr;
		}
	}
}
