/*
 * Holds the tutorial data: the linear step chain, step lists per quest type, relax-room tutorial
 * clients and client waves per diagnostic room. Awake fills steps and waves from the bundled JSON
 * only when the scene supplies no steps. Start then indexes the quest sets and relax clients into
 * dictionaries, so GetStepsByQuestType and the relax-client queries depend on Start having run.
 * Wave queries match entries by room type and wave index. GetClientData and the wave queries
 * return null, false or -1 while tutorials are disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class TutorialDatabase_MBF : MonoBehaviour
{
	[SerializeField] private List<DataHolder> setsList;
	[SerializeField] private List<HospitalTutorialStep> linearSteps;
	[SerializeField] private List<WaveDataHolder> wavesTutorial;
	/// <summary>
	/// Built from setsList by SetUpMap; GetStepsByQuestType reads it, so it must be filled first.
	/// </summary>
	private Dictionary<QuestType, List<HospitalTutorialStep>> sets;

	[SerializeField] public BeautyPackDataInfo relaxMassageBeautyPack;
	/// <summary>
	/// Keyed by relaxRoomTag, built from relaxClientsForTutorial by SetRelaxClients.
	/// </summary>
	private Dictionary<string, List<ClientDataHolder>> relaxClientsMap;

	[SerializeField] private List<RelaxClientDataHolder> relaxClientsForTutorial = new List<RelaxClientDataHolder>();

	#region Editor stuff

	[Header("Editor stuff")] 

	#region Tag List Compare
	[SerializeField] private string SetOldSteps;
	/// <summary>
	/// Together with SetOldSteps, holds semicolon-separated tag lists that LogDiff compares;
	/// LogCurrentSteps prints the current chain in this format.
	/// </summary>
	[SerializeField] private string SetCurrentSteps;
	
	#endregion

	#endregion

	#region LifeCycle

	private const string BUNDLED_STEPS_RESOURCE = "tutorial_steps";

	private void Awake()
	{
		LoadBundledSteps();
	}

	/// <summary>
	/// Without steps from the scene, the bundled step database (Resources/tutorial_steps.json) is
	/// read: "linearSteps", and "steps" of each entry of "sets" (with its "questType"), list step
	/// definitions in order, and each step's NextStep is the one listed after it; a step's
	/// "PrevSteps" and "RollbackStep" name steps of its own list by tag. "wavesTutorial" lists the
	/// tutorial's client waves of each room, each wave with its delay and its clients' beauty packs.
	/// </summary>
	private void LoadBundledSteps()
	{
		// Scene data takes precedence: if the inspector supplied linear steps or quest sets,
		// nothing is read from the bundle, waves included.
		if ((linearSteps != null && linearSteps.Count > 0) || (setsList != null && setsList.Count > 0))
		{
			return;
		}

		// A missing resource leaves the serialized lists as they are.
		TextAsset asset = Resources.Load<TextAsset>(BUNDLED_STEPS_RESOURCE);
		if (asset == null)
		{
			return;
		}

		Newtonsoft.Json.Linq.JObject database = Newtonsoft.Json.Linq.JObject.Parse(asset.text);
		// A missing "linearSteps" key yields an empty list, because CreateSteps returns an empty
		// list for null.
		linearSteps = CreateSteps(database["linearSteps"] as Newtonsoft.Json.Linq.JArray);
		setsList = new List<DataHolder>();
		Newtonsoft.Json.Linq.JArray sets = database["sets"] as Newtonsoft.Json.Linq.JArray;
		if (sets != null)
		{
			foreach (Newtonsoft.Json.Linq.JToken set in sets)
			{
				setsList.Add(new DataHolder
				{
					questType = (QuestType)Enum.Parse(typeof(QuestType), (string)set["questType"]),
					steps = CreateSteps(set["steps"] as Newtonsoft.Json.Linq.JArray)
				});
			}
		}

		Newtonsoft.Json.Linq.JArray waves = database["wavesTutorial"] as Newtonsoft.Json.Linq.JArray;
		// Bundled waves are used only when the scene supplied none.
		if (waves != null && (wavesTutorial == null || wavesTutorial.Count == 0))
		{
			wavesTutorial = new List<WaveDataHolder>();
			foreach (Newtonsoft.Json.Linq.JToken room in waves)
			{
				WaveDataHolder holder = new WaveDataHolder
				{
					diagRoomTag = (Hospital.DiagRoomType)Enum.Parse(typeof(Hospital.DiagRoomType), (string)room["diagRoomTag"]),
					waves = new List<WaveHolder>()
				};
				foreach (Newtonsoft.Json.Linq.JToken wave in room["waves"])
				{
					WaveHolder waveHolder = new WaveHolder { delay = (int)wave["delay"], beautyPacks = new List<BeautyPackDataInfo>() };
					foreach (Newtonsoft.Json.Linq.JToken pack in wave["beautyPacks"])
					{
						// Each pack is a new ScriptableObject filled by JsonUtility from the
						// pack's JSON text; fields absent from the text keep their defaults.
						BeautyPackDataInfo beautyPack = ScriptableObject.CreateInstance<BeautyPackDataInfo>();
						JsonUtility.FromJsonOverwrite(pack.ToString(), beautyPack);
						waveHolder.beautyPacks.Add(beautyPack);
					}
					holder.waves.Add(waveHolder);
				}
				wavesTutorial.Add(holder);
			}
		}
	}

	private List<HospitalTutorialStep> CreateSteps(Newtonsoft.Json.Linq.JArray definitions)
	{
		List<HospitalTutorialStep> steps = new List<HospitalTutorialStep>();
		if (definitions == null)
		{
			return steps;
		}

		foreach (Newtonsoft.Json.Linq.JToken definition in definitions)
		{
			HospitalTutorialStep step = ScriptableObject.CreateInstance<HospitalTutorialStep>();
			// The copy is stripped of PrevSteps and RollbackStep, which name steps by tag and can
			// only be resolved once every step exists; the untouched definitions still carry them
			// for the second pass.
			Newtonsoft.Json.Linq.JObject fields = (Newtonsoft.Json.Linq.JObject)definition.DeepClone();
			fields.Remove("PrevSteps");
			fields.Remove("RollbackStep");
			JsonUtility.FromJsonOverwrite(fields.ToString(), step);
			// The asset name is the step's tag, which the second pass searches by.
			step.name = step.StepTag.ToString();
			if (steps.Count > 0)
			{
				// Sets the previous step's NextStep to this one, so list order becomes chain
				// order.
				steps[steps.Count - 1].NextStep = step;
			}
			steps.Add(step);
		}

		// Indices line up with definitions because exactly one step is added per definition.
		for (int i = 0; i < steps.Count; i++)
		{
			if (definitions[i]["PrevSteps"] is Newtonsoft.Json.Linq.JArray prevSteps)
			{
				// Tags resolve only within this list; a tag with no match adds a null entry, since
				// Find returns null.
				steps[i].PrevSteps = prevSteps.Select(tag => steps.Find(step => step.name == (string)tag)).ToList();
			}
			if (definitions[i]["RollbackStep"] != null)
			{
				// Left null when no step in this list carries the named tag.
				steps[i].RollbackStep = steps.Find(step => step.name == (string)definitions[i]["RollbackStep"]);
			}
		}

		return steps;
	}

	private void Start()
	{
		SetUpMap();
		SetRelaxClients();
	}

	private void SetUpMap()
	{
		// A second call returns at once.
		if (this.sets != null)
		{
			return;
		}
		
		this.sets = new Dictionary<QuestType, List<HospitalTutorialStep>>();

		foreach (var dataHolder in this.setsList)
		{
			// Dictionary.Add throws if two holders share a quest type.
			this.sets.Add(dataHolder.questType,dataHolder.steps);
		}
	}

    private void SetRelaxClients()
    {
		if (this.relaxClientsMap != null)
		{
			return;
		}        
        
		this.relaxClientsMap = new Dictionary<string, List<ClientDataHolder>>();

		foreach (var relaxClientsForTutorialHolder in this.relaxClientsForTutorial)
		{
			// Dictionary.Add throws if two holders share a relaxRoomTag.
			this.relaxClientsMap.Add(relaxClientsForTutorialHolder.relaxRoomTag, relaxClientsForTutorialHolder.clients);
		}
    }

    #endregion

	#region Public
	public List<HospitalTutorialStep> GetStepsByQuestType(QuestType questType)
	{
		// An unknown quest type logs an error and returns null.
		if (this.sets.ContainsKey(questType))
		{
			return this.sets[questType];
		}
		
		Debug.LogError("TUTORIAL_MBF: " + questType + " do not exist in database!");
		return null;
	}

	public List<HospitalTutorialStep> GetLinearSteps()
	{
		return linearSteps;
	}

	public BeautyPackDataInfo GetBeautyPack(int clientNumber, string relaxRoomTag)
	{
		return null;
	}

	public ClientDataHolder GetClientData(int clientRoomCounter, string roomTag)
	{
		if (!TutorialValues_MBF.IsTutorialEnabled())
		{
			return null; 
		}

		// The counter indexes the room's client list: with two clients, counters 0 and 1 return a
		// client and 2 returns null.
		if (this.relaxClientsMap != null && this.relaxClientsMap.ContainsKey(roomTag) && clientRoomCounter < relaxClientsMap[roomTag].Count)
		{
			return this.relaxClientsMap[roomTag][clientRoomCounter];
		}
		
		return null;
	}

	public bool isClientRelaxRoomTutorial(long clientID)
	{
		// Scans every room's clients and returns true on the first matching ClientID.
		if (this.relaxClientsMap != null
			&& this.relaxClientsMap.Count > 0
			)
		{
			foreach (var relaxClientsForTutorialHolder in this.relaxClientsMap)
			{
				if (relaxClientsForTutorialHolder.Value.Count > 0)
				{
					for (int i = 0; i < relaxClientsForTutorialHolder.Value.Count; i++)
					{
						if (relaxClientsForTutorialHolder.Value[i].ClientID == clientID)
						{
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	public List<BeautyPackDataInfo> GetWaveBeautyPacks(Hospital.DiagRoomType diagRoomType, int waveNumber)
	{
		if (!TutorialValues_MBF.IsTutorialEnabled())
		{
			return null;
		}
		
		// Only the first entry of the room type counts; if it has too few waves, null is returned
		// without checking later entries.
		foreach (var tutorialWave in wavesTutorial)
		{
			if (tutorialWave.diagRoomTag == diagRoomType)
			{
				if (waveNumber < tutorialWave.waves.Count)
				{
					return tutorialWave.waves[waveNumber].beautyPacks;
				}
				return null;
			}
		}

		return null;
	}

	public bool isTutorialWave(Hospital.DiagRoomType diagRoomType, int waveNumber)
	{
		if (!TutorialValues_MBF.IsTutorialEnabled())
		{
			return false;
		}
		
		foreach (var tutorialWave in wavesTutorial)
		{
			// Unlike GetWaveBeautyPacks, this keeps checking later entries of the same room type
			// when the first has too few waves.
			if (tutorialWave.diagRoomTag == diagRoomType && waveNumber < tutorialWave.waves.Count)
			{
				return true;
			}
		}

		return false;
	}
	
	public int GetTutorialClientWaveAmount(Hospital.DiagRoomType diagRoomType, int waveNumber)
	{
		if (!TutorialValues_MBF.IsTutorialEnabled())
		{
			return -1;
		}
		
		foreach (var tutorialWave in wavesTutorial)
		{
			if (tutorialWave.diagRoomTag == diagRoomType && waveNumber < tutorialWave.waves.Count)
			{
				// A wave's client count is its number of beauty packs; -1 means no tutorial wave
				// matched.
				return tutorialWave.waves[waveNumber].beautyPacks.Count;
			}
		}

		return -1;
	}

	public int GetWaveWaveDelay(Hospital.DiagRoomType diagRoomType, int waveNumber)
	{
		if (!TutorialValues_MBF.IsTutorialEnabled())
		{
			return -1;
		}

		foreach (var tutorialWave in this.wavesTutorial)
		{
			if (tutorialWave.diagRoomTag == diagRoomType)
			{
				if (waveNumber < tutorialWave.waves.Count)
				{
					return tutorialWave.waves[waveNumber].delay;
				}
				// Stops at the first entry of the room type, so a wave number past its list gives
				// -1.
				break;
			}
		}

		return -1;
	}

	public bool HasEndlessDiag(Hospital.DiagRoomType diagRoomType, int clientInWaveNumber, int waveNumber)
	{
		// Either index at -1 returns false before any lookup.
		if (clientInWaveNumber == -1 || waveNumber == -1)
		{
			return false;
		}

		if (!TutorialValues_MBF.IsTutorialEnabled())
		{
			return false;
		}

		if (this.wavesTutorial != null && this.wavesTutorial.Count > 0)
		{
			foreach (var tutorialWave in wavesTutorial)
			{
				if (tutorialWave.diagRoomTag == diagRoomType)
				{
					if (waveNumber < tutorialWave.waves.Count)
					{
						if (clientInWaveNumber < tutorialWave.waves[waveNumber].beautyPacks.Count)
						{
							// For a wave of 3 packs, client 2 reads the third pack's
							// IsEndlessTreatment, while client 3 falls through to false.
							return tutorialWave.waves[waveNumber].beautyPacks[clientInWaveNumber].IsEndlessTreatment;
						}
					}

					return false;
				}
			}
		}


		return false;
	}
	#endregion
	
	#region Editor function

	[ContextMenu("LogDiff")]
	private void LogDiff()
	{
		// Logs the tags in SetOldSteps that are absent from SetCurrentSteps; each match removes
		// just one occurrence, so a tag listed twice in the old list still shows once.
		var prevStepsString = this.SetOldSteps.Split(';');
		var newStepsString = this.SetCurrentSteps.Split(';');
		var prevSteps = prevStepsString.ToList();
		var newSteps = newStepsString.ToList();

		foreach (var step in newSteps)
		{
			if (prevSteps.Contains(step))
			{
				prevSteps.Remove(step);
			}
		}

		var space = "\n";
		var sb = new StringBuilder();

		foreach (var step in prevSteps)
		{
			sb.Append(string.Format("{0}{1}", step, space));
		}

		Debug.LogError(sb.ToString());
	}

	[ContextMenu("LogCurrentSteps")]
	private void LogCurrentSteps()
	{
		var space = "\n";
		// The cap ends the walk on a cyclic NextStep chain, breaking after 1001 steps have been
		// appended.
		var stepLimit = 1000;
		var stepCurrent = 0;
		var isFirst = true;
		var sb = new StringBuilder();
		var sb2 = new StringBuilder();
		if (this.linearSteps != null && this.linearSteps.Count > 0)
		{
			var step = this.linearSteps[0];
			while (true)
			{
				if (step == null)
				{
					break;
				}
			
				sb.Append(string.Format("{0}{1}", step.StepTag, space));
				// Builds the semicolon-joined form that SetCurrentSteps takes for LogDiff.
				sb2.Append(string.Format("{0}{1}", isFirst? string.Empty : ";", step.StepTag));

				step = step.NextStep;

				isFirst = false;
				
				stepCurrent++;
				if (stepCurrent > stepLimit)
				{
					Debug.LogError("limit reached: " + stepLimit);
					break;
				}
			}
		}

		Debug.LogError(sb.ToString());
		Debug.LogError(sb2.ToString());
	}




	#endregion
	

	#region Serialize Classes

	[Serializable]
	public class RelaxClientDataHolder
	{
		public string relaxRoomTag;
		[SerializeField] public List<ClientDataHolder> clients;
	}

	[Serializable]
	public class ClientDataHolder
	{
		public int ClientID;
		[SerializeField] public List<BeautyPackDataInfo> beautyPacks;
	}
	
	[Serializable]
	public class DataHolder
	{
		[SerializeField]
		public QuestType questType;
		
		[SerializeField]
		public List<HospitalTutorialStep> steps;
	}
	
	[Serializable]
	public class WaveDataHolder
	{
		public Hospital.DiagRoomType diagRoomTag;
		[SerializeField] public List<WaveHolder> waves;
	}

	/// <summary>
	/// delay is returned by GetWaveWaveDelay; the number of beautyPacks is the wave's client count.
	/// </summary>
	[Serializable]
	public class WaveHolder
	{
		public int delay;
		[SerializeField] public List<BeautyPackDataInfo> beautyPacks;
	}

	#endregion

}
