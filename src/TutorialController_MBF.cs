/*
 * A single MonoBehaviour runs two tutorial tracks side by side. One is a linear tutorial whose
 * position is read from and written to the save as a StepTag name. The other is a per-quest
 * tutorial set built through TutorialSetFactory. Assigning either property tears down the old set
 * before starting the new one, and Update ticks both every frame. The first controller to Start
 * becomes Instance and listens for DiagnoseEneded, which may start the premium-client quest
 * tutorial. A separate coroutine opens the enhanced concierge popup after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyBeautyFactory;

public class TutorialController_MBF : MonoBehaviour
{
	public bool Enable = true;
	/// <summary>
	/// Anything other than None overrides the step read from the save in Load.
	/// </summary>
	public StepTag StartingStep = StepTag.None;
	
	private QuestTutorialSet currentQuestTutorialSet;

	public QuestTutorialSet CurrentQuestTutorialSet
	{
		get { return currentQuestTutorialSet; }
		// The old set's OnDestroy runs before the new one's OnStart; assigning null only tears
		// down the current set.
		set
		{
			if (currentQuestTutorialSet != null)
			{
				currentQuestTutorialSet.OnDestroy();
			}

			currentQuestTutorialSet = value;

			if (currentQuestTutorialSet != null)
			{
				currentQuestTutorialSet.OnStart();
			}
		}
	}

	/// <summary>
	/// Inspector menu entries start quest tutorials by hand; the harvest tasks begin at progress 0
	/// of goal 3.
	/// </summary>
	[ContextMenu("JoshChapter2HarvestHorseTail")]
	public void StartTutorial_JoshChapter2Task1()
	{
		StartTutorialForQuest(QuestType.JoshChapter2HarvestHorseTail, new BaseTutorialSet.InputData
		{
			progress = 0,
			goal = 3
		});
	}	
	
	[ContextMenu("JoshChapter2HarvestaloeVera")]
	public void StartTutorial_JoshChapter2Task2()
	{
		StartTutorialForQuest(QuestType.JoshChapter2HarvestAloeVera, new BaseTutorialSet.InputData
		{
			progress = 0,
			goal = 3
		});
	}

	[ContextMenu("JoshChapter2ProduceShampoo")]
	public void StartTutorial_JoshChapter2Task3()
	{
		StartTutorialForQuest(QuestType.JoshChapter2ProduceShampoo);
	}

	[ContextMenu("DiahChapter4BuyInBeautique")]
	public void StartTutorial_DiahChapter4Task2()
	{
		StartTutorialForQuest(QuestType.DiahChapter4BuyInBeautique);
	}		
	
	[ContextMenu("InfographicsCarousel")]
	public void StartTutorial_InfographicsCarousel()
	{
		StartTutorialForQuest(QuestType.Concierge);
	}

	/// <summary>
	/// inputData may be null, as the menu entries without data pass it.
	/// </summary>
	public void StartTutorialForQuest(QuestType questType, BaseTutorialSet.InputData inputData = null)
	{
		CurrentQuestTutorialSet = TutorialSetFactory.Get(questType, inputData);
	}

	public LinearTutorialSet LinearTutorialSet
	{
		get { return linearTutorialSet; }
		set
		{
			if (linearTutorialSet != null)
			{
				linearTutorialSet.OnDestroy();
			}

			linearTutorialSet = value;

			if (linearTutorialSet != null)
			{
				linearTutorialSet.OnStart();
			}
		}
	}
	
	public void Load(Hospital.Save save)
	{
		// With tutorials disabled no linear set is created, so Save later leaves the save
		// untouched.
		if (!TutorialValues_MBF.IsTutorialEnabled())
		{
			return;
		}

		// An empty tag starts from None; Enum.Parse throws on a name that isn't a StepTag member.
		StepTag tag =
			string.IsNullOrEmpty(save.LinearTutorialStepTag)
				? StepTag.None
				: (StepTag) Enum.Parse(typeof(StepTag), save.LinearTutorialStepTag);

		if (this.StartingStep != StepTag.None)
		{
			tag = this.StartingStep;
		}

		// Going through the property starts the new set and destroys any earlier one.
		this.LinearTutorialSet = new LinearTutorialSet(null, tag);
			
	}	
	
	public void Save(Hospital.Save save)
	{
		// Without a current step, the save keeps whatever LinearTutorialStepTag it already had.
		if (this.LinearTutorialSet == null || this.LinearTutorialSet.CurrentStep == null)
		{
			return;
		}

		// Writes the tag's name, the form Load parses back.
		save.LinearTutorialStepTag = this.LinearTutorialSet.CurrentStep.GetStepInfo().StepTag.ToString();
	}

	void Update () {
		// The quest set ticks before the linear set each frame.
		if (CurrentQuestTutorialSet != null)
		{
			CurrentQuestTutorialSet.OnUpdate();
		}

		if (this.LinearTutorialSet != null)
		{
			this.LinearTutorialSet.OnUpdate();
		}
	}

	private void OnDestroy()
	{
		// Nulling both properties runs OnDestroy on each active set.
		CurrentQuestTutorialSet = null;
		this.LinearTutorialSet = null;
		
		NotificationCenter.Instance.DiagnoseEneded.Notification -= this.DiagnoseEneded_Notification;
	}

	[SerializeField]
	public TutorialDatabase_MBF Database;

	private LinearTutorialSet linearTutorialSet;
	private Coroutine delayedOpenCoroutine;
	public HospitalTutorialStep CurrentStep;

	private static TutorialController_MBF instance;

	public bool EnableLogs;

	
	/// <summary>
	/// Stays null until a controller's Start has run.
	/// </summary>
	public static TutorialController_MBF Instance => instance;
	
	private void Start()
	{
		// A second controller destroys its own GameObject and returns before subscribing, so only
		// the first one keeps Instance.
		if ((Instance != null) && (Instance != this))
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		NotificationCenter.Instance.DiagnoseEneded.Notification += this.DiagnoseEneded_Notification;
	}
	
	[ContextMenu("StartLinearTutFromTheBegining")]
	public void StartLinearTutFromTheBegining()
	{
		// A fresh save has no step tag, so the linear tutorial restarts from None unless
		// StartingStep overrides it.
		Load(new Hospital.Save());
	}

	public void DiagnoseEneded_Notification(PatientCardOpenedEventArgs eventArgs)
	{
		// Starts the premium-client tutorial only for a worker-wave client whose beauty pack
		// elements are all completed, and only while GameState hasn't marked that step completed.
		if (eventArgs.info != null
			&& eventArgs.info.HasCompletedAllBeautyPackElements()
		    && eventArgs.info.GetClientWaveType() == ClientWaveType.WORKER_CLIENT
			&& !GameState.Get().FirstPremiumClientStepCompleted)
		{
			this.StartTutorialForQuest(QuestType.FirstPremiumClientCompleted);
		}
	}

	public void StopDelayedOpenCoroutine()
	{
		if (delayedOpenCoroutine != null)
		{
			StopCoroutine(this.delayedOpenCoroutine);
			this.delayedOpenCoroutine = null;
		}
	}

	public void StartDelayedOpenCoroutine()
	{
		// Stopping first keeps at most one pending open.
		StopDelayedOpenCoroutine();
		this.delayedOpenCoroutine = StartCoroutine(DelayedOpenCoroutine());
	}

	private IEnumerator DelayedOpenCoroutine()
	{
		// After 1.5 seconds the panel is fetched and opened through its
		// EnhancedConciergeInitializer.
		yield return new WaitForSeconds(1.5f);

		var panelAsGameObject = UIManager.onGetPanelReference(UiPanel.EnhancedConciergePopup);
		panelAsGameObject.GetComponent<EnhancedConciergeInitializer>().Open();
		
		// Clears the stored handle once the popup has been opened.
		StopDelayedOpenCoroutine();
	}
}
