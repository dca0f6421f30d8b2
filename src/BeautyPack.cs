/*
 * Models a treatment pack as an ordered list of per-room elements, each with its own diagnose
 * stage, coin and experience rewards, plus a list of gift rewards. Constructors build a pack from
 * room types, from one configured element, or from parsed data, and Randomize fills element data
 * and picks a localized name key. Most lookups scan the elements in order and use the first one
 * whose DiagRoom matches, so later elements with the same room are never found by them.
 * SaveToString and Parse round-trip the pack through a "name>elements>rewards" string with '&'
 * between items. Stage updates, reward totals and gift-box building all work on this same element
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using I2.Loc;
using MyBeautyFactory.BoxOpening;
using UnityEngine;

public class BeautyPack
{
	private List<BeautyPackElement> beautyPackElements = new List<BeautyPackElement>();
	private List<BeautyPackReward> beautyPackRewards = new List<BeautyPackReward>();

	/// <summary>
	/// Each room becomes an element in the Diagnose stage. Name stays null and the reward list
	/// stays empty until randomized.
	/// </summary>
	public BeautyPack(List<Hospital.DiagRoomType> diagRooms)
	{
		for (int i = 0; i < diagRooms.Count; i++)
		{
			this.beautyPackElements.Add(new BeautyPackElement(diagRooms[i], DiagnoseStage.Diagnose));
		}
	}

	public BeautyPack(BeautyPackConfig.TreatmentType treatmentType, Hospital.DiagRoomType diagRoom, List<BeautyPackElementRequiredCure> cures, int expReward, int coinReward, int treatmentTime, List<BeautyPackElementRequiredCure> enhancementsCures)
	{
		BeautyPackElement beautyPackElement = new BeautyPackElement(diagRoom, DiagnoseStage.Diagnose);
		beautyPackElement.SetData(treatmentType, cures, expReward, coinReward, enhancementsCures);
		// -1 means keep the element's own treatment time; any other value replaces it.
		if (treatmentTime != -1)
		{
			beautyPackElement.OverrideTretmentTime(treatmentTime);
		}
		this.beautyPackElements.Add(beautyPackElement);
	}

	/// <summary>
	/// Both lists are stored by reference, so later changes through either the caller or this pack
	/// are seen by both.
	/// </summary>
	public BeautyPack(string Name, List<BeautyPackElement> beautyPackElements, List<BeautyPackReward> beautyPackRewards)
	{
		this.Name = Name;
		this.beautyPackElements = beautyPackElements;
		this.beautyPackRewards = beautyPackRewards;
	}

	public BeautyPack(List<BeautyPackElement> beautyPackElements)
	{
		this.beautyPackElements = beautyPackElements;
		// A pack with a single element keeps a null Name, because SetRanomBeautyPackName only sets
		// it when there is more than one element.
		this.SetRanomBeautyPackName(beautyPackElements.Count);
	}

	public int RewardCollected
	{
		get
		{
			int collected = 0;
			for (int i = 0; i < this.beautyPackElements.Count; i++)
			{
				if (this.beautyPackElements[i].IsRewardCollected)
				{
					collected++;
				}
			}
			return collected;
		}
		// The setter is empty, so the count is always recomputed from the elements'
		// IsRewardCollected flags.
		private set
		{
		}
	}

	public int ElementsCounter
	{
		get
		{
			return this.beautyPackElements.Count;
		}
		private set
		{
		}
	}

	public string Name { get; private set; }

	public string GetBeautyPackName()
	{
		// A single-element pack always shows the fixed small-pack title, whatever Name holds.
		if (this.beautyPackElements.Count == 1)
		{
			return ScriptLocalization.Get("SMALL_BEAUTY_PACK_NAME");
		}
		return ScriptLocalization.Get(this.Name);
	}

	/// <summary>
	/// Example: name "N", elements e1 and e2, and reward r give "N&gt;e1&amp;e2&gt;r". The second
	/// '&gt;' is written even with no rewards, and nested strings must not contain '&gt;' or
	/// '&amp;', or Parse splits them wrongly.
	/// </summary>
	public string SaveToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(this.Name);
		stringBuilder.Append(">");
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			stringBuilder.Append(this.beautyPackElements[i].SaveToString());
			if (i < this.beautyPackElements.Count - 1)
			{
				stringBuilder.Append("&");
			}
		}
		stringBuilder.Append(">");
		for (int j = 0; j < this.beautyPackRewards.Count; j++)
		{
			stringBuilder.Append(this.beautyPackRewards[j].SaveToString());
			if (j < this.beautyPackRewards.Count - 1)
			{
				stringBuilder.Append("&");
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Returns true while any element is not Healed. An empty pack returns false.
	/// </summary>
	public bool PackRequireComplete()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].diagnoseStage != DiagnoseStage.Healed)
			{
				return true;
			}
		}
		return false;
	}

	public void SetPackCompled()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			this.beautyPackElements[i].diagnoseStage = DiagnoseStage.Healed;
		}
	}

	/// <summary>
	/// Unlike the lookups, this updates every element with the matching room, not just the first.
	/// </summary>
	public void SetDiagnosisStateForDiagRoomType(Hospital.DiagRoomType diagRoomType, DiagnoseStage diagStage)
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].DiagRoom == diagRoomType)
			{
				this.beautyPackElements[i].diagnoseStage = diagStage;
			}
		}
	}

	public DiagnoseStage GetDiagnosisStateForDiagRoomType(Hospital.DiagRoomType diagRoomType)
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].DiagRoom == diagRoomType)
			{
				return this.beautyPackElements[i].diagnoseStage;
			}
		}
		return DiagnoseStage.None;
	}

	public bool IsPackRequireCompleteForType(Hospital.DiagRoomType diagRoomType)
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			// Only the Diagnose stage counts here; an element that is InQueue or Healed for this
			// room gives false.
			if (this.beautyPackElements[i].DiagRoom == diagRoomType && this.beautyPackElements[i].diagnoseStage == DiagnoseStage.Diagnose)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsPackCompleteForType(Hospital.DiagRoomType diagRoomType)
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].DiagRoom == diagRoomType && this.beautyPackElements[i].diagnoseStage == DiagnoseStage.Healed)
			{
				return true;
			}
		}
		return false;
	}

	public int GetPacksRewardUnCollectedAmount()
	{
		int uncollected = 0;
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (!this.beautyPackElements[i].IsRewardCollected)
			{
				uncollected++;
			}
		}
		return uncollected;
	}

	public float GetTotalTreatTime(Hospital.DiagRoomType diagRoomType, float masteriesMultiplier)
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].DiagRoom == diagRoomType)
			{
				// Returns the first matching element's TreatTime unchanged, or 0 when no element
				// uses this room.
				return this.beautyPackElements[i].TreatTime;
			}
		}
		return 0f;
	}

	public bool HasCompleteAnyPackElement()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].diagnoseStage == DiagnoseStage.Healed)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An empty pack counts as fully complete and returns true.
	/// </summary>
	public bool HasCompletAllPackElements()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].diagnoseStage != DiagnoseStage.Healed)
			{
				return false;
			}
		}
		return true;
	}

	public int GetBeautyPackElementCompletedAmount()
	{
		int completed = 0;
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].diagnoseStage == DiagnoseStage.Healed)
			{
				completed++;
			}
		}
		return completed;
	}

	public List<BeautyPackElementRequiredCure> GetBeautyPackElementRequiredCureForDiagRoom(Hospital.DiagRoomType diagRoomType)
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].DiagRoom == diagRoomType)
			{
				return this.beautyPackElements[i].requiredCures;
			}
		}
		return null;
	}

	public List<BeautyPackElementRequiredCure> GetBeautyPackElementRequiredEnchancementsForDiagRoom(Hospital.DiagRoomType diagRoomType)
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].DiagRoom == diagRoomType)
			{
				return this.beautyPackElements[i].requiredEnhancements;
			}
		}
		return null;
	}

    public List<BeautyPackElement> GetAllBeautyPackElements()
	{
		return this.beautyPackElements;
	}

	public List<BeautyPackReward> GetAllBeautyPackRewards()
	{
		return this.beautyPackRewards;
	}

	public BeautyPackElement GetFirstNotCompletedBeautyPackElement()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			// Skips only elements that are both Healed and reward-collected. Returns null once
			// every element is in that state.
			if (this.beautyPackElements[i].diagnoseStage != DiagnoseStage.Healed || (this.beautyPackElements[i].diagnoseStage == DiagnoseStage.Healed && !this.beautyPackElements[i].IsRewardCollected))
			{
				return this.beautyPackElements[i];
			}
		}
		return null;
	}

    public BeautyPackElement GetBeautyPackElement(Hospital.DiagRoomType diagRoomType)
    {
	    for (int i = 0; i < this.beautyPackElements.Count; i++)
	    {
		    if (this.beautyPackElements[i].DiagRoom == diagRoomType)
		    {
			    return this.beautyPackElements[i];
		    }
	    }
	    return null;
    }

	public Dictionary<Hospital.DiagRoomType, DiagnoseStage> GetAllPatientDiagnoseStatesForAllRoom()
	{
		Dictionary<Hospital.DiagRoomType, DiagnoseStage> dictionary = new Dictionary<Hospital.DiagRoomType, DiagnoseStage>();
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			// Dictionary.Add throws ArgumentException if two elements share a room type.
			dictionary.Add(this.beautyPackElements[i].DiagRoom, this.beautyPackElements[i].diagnoseStage);
		}
		return dictionary;
	}

	public Hospital.DiagRoomType GetCurrentDiagRoomQueueForPatient()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].diagnoseStage == DiagnoseStage.InQueue)
			{
				return this.beautyPackElements[i].DiagRoom;
			}
		}
		// Default means no element is currently InQueue.
		return Hospital.DiagRoomType.Default;
	}

	public bool CouldBeAutoDiscardedFromHospitalRoomEmulateTime()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			DiagnoseStage diagnoseStage = this.beautyPackElements[i].diagnoseStage;
			// Any element still InQueue blocks auto-discard. An empty pack returns true.
			if (diagnoseStage == DiagnoseStage.InQueue)
			{
				return false;
			}
		}
		return true;
	}

    public void Randomize(BeautyPackConfig.TreatmentType treatmentType, bool IsVIP, HospitalCharacterInfo characterInfo, string roomTag)
    {
	    for (int i = 0; i < this.beautyPackElements.Count; i++)
	    {
		    // Elements receive a 1-based position, so the first element gets 1.
		    this.beautyPackElements[i].RandomizeData(treatmentType, characterInfo, roomTag, i + 1);
	    }
	    // The name is picked again after every randomization.
	    this.SetRanomBeautyPackName(this.beautyPackElements.Count);
    }

	private void SetRanomBeautyPackName(int amount)
	{
		// With an amount of 1 or less, Name is left as it was.
		if (amount > 1)
		{
			string countText = ScriptLocalization.Get(string.Format("{0}{1}{2}", "BEAUTY_PACK_TIER_", amount, "_COUNT"));
			// The number of name variants comes from a localized text, and int.Parse throws
			// FormatException if that text is not a number.
			int nameCount = int.Parse(countText);
			// Example: amount 3 with a random pick of 1 builds the key "BEAUTY_PACK_TIER_3_1".
			// This is stored as a key and localized later in GetBeautyPackName.
			this.Name = string.Format("{0}{1}{2}{3}", new object[]
			{
				"BEAUTY_PACK_TIER_",
				amount,
				"_",
				GameState.RandomNumber(0, nameCount)
			});
            Debug.LogError("TST");
		}
	}

	public void SetRequestID(long requestID)
	{
		long elementRequestID = requestID;
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			// IDs increase by one before each assignment. For example, requestID 100 with three
			// elements gives 101, 102 and 103, and 100 itself is never used.
			elementRequestID += 1L;
			this.beautyPackElements[i].SetRequestID(elementRequestID);
		}
	}

	public void SetAllMedicineBadgeHintData()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			if (this.beautyPackElements[i].diagnoseStage == DiagnoseStage.Diagnose)
			{
				this.beautyPackElements[i].SetMedicineBadgeHintData();
				this.beautyPackElements[i].SetMedicineHintSystem(true);
				// Only the first element still in Diagnose gets hint data; the loop stops there.
				break;
			}
		}
	}

	public void RemoveSpecifiedPackMedicineBadgeHintData(Hospital.DiagRoomType diagRoomType)
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			// Only InQueue elements for this room lose their hint data and are removed from the
			// hint system.
			if (this.beautyPackElements[i].DiagRoom == diagRoomType && this.beautyPackElements[i].diagnoseStage == DiagnoseStage.InQueue)
			{
				this.beautyPackElements[i].RemoveMedicineBadgeHintData();
				this.beautyPackElements[i].SetMedicineHintSystem(false);
			}
		}
	}

	public void RemoveAllMedicineBadgeHintData()
	{
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			// Only elements flagged as added have their badge data removed; their hint-system flag
			// is not changed here.
			if (this.beautyPackElements[i].IsAddedToMedicineHintSystem)
			{
				this.beautyPackElements[i].RemoveMedicineBadgeHintData();
			}
		}
	}

	public BaseBoxModel GetGiftReward(HospitalCharacterInfo patientInfo, string roomTag)
	{
		// A random index picks one of the localized completion titles, whose count is read from a
		// localized number.
		int index = GameState.RandomNumber(0, int.Parse(ScriptLocalization.Get("GUEST_COMPLEATED_COUNT")));
		// The chosen title text, with a newline added, is then used as a format string, with {0}
		// filled by the uppercased patient name and {1} by the uppercased surname.
		string titleFormat = string.Format("{0}\n", ScriptLocalization.Get("GUEST_COMPLEATED_" + index));
		string boxTitle = string.Format(titleFormat, ScriptLocalization.Get("PATIENT_NAME/" + patientInfo.Name).ToUpper(), ScriptLocalization.Get("PATIENT_SURNAME/" + patientInfo.Surname).ToUpper());
		List<GiftReward> rewards = new List<GiftReward>();
		for (int i = 0; i < this.beautyPackRewards.Count; i++)
		{
			rewards.Add(this.beautyPackRewards[i].Reward);
		}
		// One room symbol per element, in element order.
		Sprite[] treatmentSprites = this.GetTreatmentSprites();
		return new StandardBoxModel(BoxAssetsDatabase.BoxAssetsType.Service3, boxTitle, treatmentSprites, rewards, null, null, true);
	}

	private Sprite[] GetTreatmentSprites()
	{
		Sprite[] sprites = new Sprite[this.beautyPackElements.Count];
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			sprites[i] = HospitalDataHolder.Instance.GetGfxRoomSymbol(this.beautyPackElements[i].DiagRoom);
		}
		return sprites;
	}

	public void RandomizeBeautyPackRewards(string roomTag)
	{
		// Existing rewards are kept, so repeated calls do not add rewards again.
		if (this.beautyPackRewards.Count > 0)
		{
			return;
		}
		if (!string.IsNullOrEmpty(roomTag))
		{
			List<BeautyPackReward> rewards = BeautyPackRewardRandomizer.GetRewards(roomTag);
			if (rewards != null && rewards.Count > 0)
			{
				this.beautyPackRewards.AddRange(rewards);
				return;
			}
		}
		// Used when there is no room tag or the randomizer returns nothing, so the pack always
		// ends with at least one reward.
		this.beautyPackRewards.Add(new BeautyPackReward(new GiftRewardDiamond(1), 1, 1));
	}

	public int GetCoinsAmount(DiagnosticRoom room)
	{
		// With a room, this gives the first matching element's coins. A null room or a room not in
		// the pack falls back to the sum over all elements.
		if (room != null)
		{
			for (int i = 0; i < this.beautyPackElements.Count; i++)
			{
				if (this.beautyPackElements[i].DiagRoom == room.RoomType)
				{
					return (int)this.beautyPackElements[i].CoinReward;
				}
			}
		}
		return this.GetTotalCoisAmount();
	}

	public int GetTotalCoisAmount()
	{
		int coins = 0;
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			coins += (int)this.beautyPackElements[i].CoinReward;
		}
		return coins;
	}

	public int GetExpAmount(DiagnosticRoom room)
	{
		// Follows the same rule as GetCoinsAmount: the matching element's experience, otherwise
		// the total.
		if (room != null)
		{
			for (int i = 0; i < this.beautyPackElements.Count; i++)
			{
				if (this.beautyPackElements[i].DiagRoom == room.RoomType)
				{
					return (int)this.beautyPackElements[i].ExpReward;
				}
			}
		}
		return this.GetTotalExpAmount();
	}

	public int GetTotalExpAmount()
	{
		int exp = 0;
		for (int i = 0; i < this.beautyPackElements.Count; i++)
		{
			exp += (int)this.beautyPackElements[i].ExpReward;
		}
		return exp;
	}

	/// <summary>
	/// Input needs at least one '&gt;', or sections[1] throws. The reward section is optional. Rewards
	/// that parse to null are dropped. The name is kept as its raw localization key.
	/// </summary>
	public static BeautyPack Parse(string str)
	{
		string[] sections = str.Split(new char[]
		{
			'>'
		});
		string name = sections[0];
		string[] elementStrings = sections[1].Split(new char[]
		{
			'&'
		});
		List<BeautyPackElement> elements = new List<BeautyPackElement>();
		List<BeautyPackReward> rewards = new List<BeautyPackReward>();
		for (int i = 0; i < elementStrings.Length; i++)
		{
			// Every element string is parsed, including empty ones, and none are filtered out.
			elements.Add(BeautyPackElement.Parse(elementStrings[i]));
		}
		// Older or reward-less strings may have only two sections; in that case the reward list
		// stays empty.
		if (sections.Length >= 3)
		{
			string[] rewardStrings = sections[2].Split(new char[]
			{
				'&'
			});
			if (rewardStrings != null && rewardStrings.Length > 0)
			{
				for (int j = 0; j < rewardStrings.Length; j++)
				{
					BeautyPackReward beautyPackReward = BeautyPackReward.Parse(rewardStrings[j]);
					if (beautyPackReward != null)
					{
						rewards.Add(beautyPackReward);
					}
				}
			}
		}
		return new BeautyPack(name, elements, rewards);
	}
}
