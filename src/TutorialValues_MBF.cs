/*
 * Static tutorial rules that answer whether features, buttons, free speed-ups and normal client
 * spawning apply in the current tutorial state, and that start help tutorials for chapter tasks.
 * Most checks first call IsTutorialEnabled, which treats a missing TutorialController_MBF.Instance
 * as enabled. When the tutorial is off, each gate returns its permissive answer. Step checks
 * compare the current step's StepTag, ControllerName and TargetMachineTag with the medicine's
 * ToString form. Chapter tasks are looked up in TutorialQuests under keys built by GetKey.
 */
using Hospital;
using Hospital.Story;
using IsoEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
public static class TutorialValues_MBF
{
    /// <summary>
    /// While the tutorial is on, normal client spawning stays off below this level;
    /// CanSpawnClientsWithNormalMethod uses it.
    /// </summary>
    static int LEVEL_START_SPAWN_CLIENTS = 6;
    public static int ONE_SMALLTALK_COUNTER = 3;
    public static int ENDLESS_DIAGNOSE_COUNTER = 3;
    public static int EDIT_MODE_LEVEL_UNLOCK = 4;

    /// <summary>
    /// LinearChapterStep tasks follow the chapter's step sequence.
    /// OnChapterTaskTutorialButtonClicked maps each other value to one QuestType.
    /// </summary>
    public enum TutorialActionType
    {
        LinearChapterStep,
        Ella_c2_TreatPremiumClient,
        Ella_c4_BuyInBeautique,
        Josh_c2_HarvestHorseTail,
        Josh_c2_HarvestAloeVera,
        Josh_c2_ProduceShampoo,
        Ella_c2_BuildPlantFields,
        Mia_c1_TreatGuest,
        Mia_c1_ProduceNaturalNail,
        Mia_c1_BuilNailMaker
    }
    
    /// <summary>
    /// Building tags that are free to build and speed up while the tutorial is on. Only the keys
    /// are read, by IsBuidlingAndSpeedUpForFree.
    /// </summary>
    static Dictionary<string, int> TutorialBuildings = new Dictionary<string, int>()
    {
        { "Hairdresser", 5 },
        { "HairProductMaker", 5 },
        { "RelaxRoom3", 5 }
    };
    
    /// <summary>
    /// Maps keys built by GetKey to actions. Mapping is by task index, not by order of entry; for
    /// example, josh_c2_lvl4 task 2 is the aloe vera harvest and task 1 is the shampoo.
    /// </summary>
    static Dictionary<string, TutorialActionType> TutorialQuests = new Dictionary<string, TutorialActionType>()
    {
        //Main Characters
        { "diah_c1_lvl2_task_0", TutorialActionType.LinearChapterStep },
        { "diah_c1_lvl2_task_1", TutorialActionType.LinearChapterStep },
        { "diah_c1_lvl2_task_2", TutorialActionType.LinearChapterStep },

        { "josh_c1_lvl3_task_0", TutorialActionType.LinearChapterStep },
        { "josh_c1_lvl3_task_1", TutorialActionType.LinearChapterStep },
        
        //Ella
        { "diah_c2_lvl6_task_0", TutorialActionType.Ella_c2_TreatPremiumClient },
        { "diah_c2_lvl6_task_2", TutorialActionType.Ella_c2_BuildPlantFields },
        { "diah_c4_lvl8_task_2", TutorialActionType.Ella_c4_BuyInBeautique },
        
        //Josh
        { "josh_c2_lvl4_task_0", TutorialActionType.Josh_c2_HarvestHorseTail },
        { "josh_c2_lvl4_task_2", TutorialActionType.Josh_c2_HarvestAloeVera },
        { "josh_c2_lvl4_task_1", TutorialActionType.Josh_c2_ProduceShampoo },
        
        //Mia
        { "mia_c1_lvl5_task_2", TutorialActionType.Mia_c1_TreatGuest },
        { "mia_c1_lvl5_task_1", TutorialActionType.Mia_c1_ProduceNaturalNail },
        { "mia_c1_lvl5_task_0", TutorialActionType.Mia_c1_BuilNailMaker },
    };



    public static bool IsTutorialEnabled()
    {
        var tutorialController = TutorialController_MBF.Instance;

        // A missing controller counts as enabled, so the tutorial gates stay on until one exists.
        return (tutorialController == null ? true : tutorialController.Enable);
    }

    public static bool IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled()
    {
        if (IsTutorialEnabled() == false)
        {
            return true;
        }

        var gameState = GameState.Get();
        // For example, level 3 keeps the tooltips off and level 4 turns them on. With the tutorial
        // off they are always on.
        return gameState.actualLevel >= 4;
    }

    public static bool AreLogsEnabled()
    {
        // Logs need both an enabled tutorial and the controller's EnableLogs flag.
        return IsTutorialEnabled() && TutorialController_MBF.Instance.EnableLogs;
    }

    public static bool IsFreePlantSpeedUp(MedicineRef med)
    {
        if (IsTutorialEnabled() == false)
        {
            return false;
        }
        
        var step = TutorialController_MBF.Instance.CurrentStep;

        if (step == null)
        {
            return false;
        }

        if (step.StepTag == StepTag.level_4_aloevera_speed_up)
        {
            return step.ControllerName == "SpeedUpElixirStep" && step.TargetMachineTag == med.ToString();
        }

        // The plant speed-up is free only while the current step is a SpeedUpElixirStep targeting
        // this medicine's string form.
        return step.ControllerName == "SpeedUpElixirStep" && step.TargetMachineTag == med.ToString();
    }

    static string GetKey(string chapterCode, int taskIndex)
    {
        // For example, ("diah_c1_lvl2", 1) gives "diah_c1_lvl2_task_1", matching the
        // TutorialQuests keys.
        return $"{chapterCode}_task_{taskIndex}";
    }

    public static bool IsSpeedUpProductionButtonBlinking(MedicineRef med)
    {
        if (IsTutorialEnabled() == false)
        {
            return false;
        }
        
        if (med == null)
        {
            return false;
        }
        
        var step = TutorialController_MBF.Instance.CurrentStep;

        if (step == null)
        {
            return false;
        }

        // Blinks only during one of the four regenerating shampoo steps, and only for the medicine
        // named by the step's TargetMachineTag.
        return (step.StepTag == StepTag.regenerating_shampoo_speed_up || step.StepTag == StepTag.regenerating_shampoo_start ||
                step.StepTag == StepTag.regenerating_shampoo_2_start || step.StepTag == StepTag.regenerating_shampoo_3_start)
            && med.ToString().Equals(step.TargetMachineTag);
    }

    public static bool IsSpeedUpProductionForFree(MedicineRef med)
    {
        if (IsTutorialEnabled() == false)
        {
            return false;
        }

        if (med == null)
        {
            return false;
        }

        var step = TutorialController_MBF.Instance.CurrentStep;

        if (step == null)
        {
            return false;
        }

        // Same four tags and target test as IsSpeedUpProductionButtonBlinking, so for the same
        // step and medicine the button blinks exactly when the speed-up is free.
        return ((step.StepTag == StepTag.regenerating_shampoo_speed_up ||
                 step.StepTag == StepTag.regenerating_shampoo_start || step.StepTag == StepTag.regenerating_shampoo_2_start ||
                 step.StepTag == StepTag.regenerating_shampoo_3_start)
                && med.ToString().Equals(step.TargetMachineTag));
    }

    public static bool IsQuestsStartButtonActive(string chapterCode)
    {
        if(IsTutorialEnabled() == false)
        {
            return true; 
        }
        
        // Both chapters listed are LinearChapterStep chapters in TutorialQuests, so while the
        // tutorial is on they are driven by the tutorial instead of by the start button.
        return !(chapterCode == "diah_c1_lvl2" || chapterCode == "josh_c1_lvl3");
    }

    public static bool IsTutorialButtonInChapterTaskActive(string chapterCode, int taskIndex)
    {
        if (IsTutorialEnabled() == false)
        {
            return false;
        }

        var key = GetKey(chapterCode, taskIndex);
        // Tasks missing from TutorialQuests never show the tutorial button.
        if (TutorialQuests.ContainsKey(key) == false)
        {
            return false;
        }

        if (TutorialQuests[key] == TutorialActionType.LinearChapterStep)
        {
            // A linear task key with no active step shows no button.
            var step = TutorialController_MBF.Instance.CurrentStep;
            return step != null && taskIndex == step.chapterTaskIndex;
        }

        // Mapped non-linear tasks always show the button. For example, mia_c1_lvl5 task 0 is
        // shown, while diah_c1_lvl2 task 1 is shown only when the current step's chapterTaskIndex
        // is 1.
        return true;
    }

    public static bool IsMostPopularSectionEnabled()
    {
        if (IsTutorialEnabled() == false)
        {
            return true;
        }

        var gameState = GameState.Get();
        // Same level-4 threshold as the treatment tooltips.
        return gameState.actualLevel >= 4;
    }

    /// <summary>
    /// Does not call IsTutorialEnabled; it relies on the button only being shown when
    /// IsTutorialButtonInChapterTaskActive allowed it. Unmapped keys return without action.
    /// </summary>
    public static void OnChapterTaskTutorialButtonClicked(StoryChapter storyChapter, int taskIndex, int progress, int goal)
    {
        var key = GetKey(storyChapter.Code, taskIndex);
        if (TutorialQuests.ContainsKey(key) == false)
        {
            return;
        }

        switch (TutorialQuests[key])
        {
            case TutorialActionType.LinearChapterStep:
                // Linear steps are not started directly; they are announced through
                // NotificationCenter with the chapter and task index.
                NotificationCenter.Instance.ChapterQuestTutorialStarted.Invoke(new ChapterStoryEventArgs(storyChapter, taskIndex, false, -1));
                break;
            case TutorialActionType.Ella_c2_TreatPremiumClient:
                TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.DiahChapter2TreatPremiumClient, null);
                break;
            case TutorialActionType.Ella_c4_BuyInBeautique:
                TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.DiahChapter4BuyInBeautique, null);
                break;
            case TutorialActionType.Josh_c2_HarvestHorseTail:
                // Only the two harvest tutorials receive the quest's progress and goal; the other
                // tutorials get null input.
                TutorialController_MBF.Instance.StartTutorialForQuest(
                    QuestType.JoshChapter2HarvestHorseTail,
                    new BaseTutorialSet.InputData {progress = progress, goal = goal});
                break;
            case TutorialActionType.Josh_c2_HarvestAloeVera:
                TutorialController_MBF.Instance.StartTutorialForQuest(
                    QuestType.JoshChapter2HarvestAloeVera,
                    new BaseTutorialSet.InputData { progress = progress, goal = goal });
                break;
            case TutorialActionType.Josh_c2_ProduceShampoo:
                TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.JoshChapter2ProduceShampoo, null);
                break;
            case TutorialActionType.Ella_c2_BuildPlantFields:
                TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.DiahChapter2BuildPlantFields, null);
                break;
            case TutorialActionType.Mia_c1_BuilNailMaker:
                TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.MiaChapter1BuildNailMaker, null);
                break;
            case TutorialActionType.Mia_c1_ProduceNaturalNail:
                TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.MiaChapter1ProduceNaturalNail, null);
                break;
            case TutorialActionType.Mia_c1_TreatGuest:
                TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.MiaChapter1TreatGuest, null);
                break;
        }

        if (TutorialQuests[key] != TutorialActionType.LinearChapterStep)
        {
            // Only quest-specific help tutorials are reported, with a 1-based task number, so task
            // index 0 is reported as 1.
            AnalyticsController.instance.ReportHelpTutorialStarted(storyChapter.Code, taskIndex + 1);
        }
    }

    public static bool IsBuidlingAndSpeedUpForFree(string rotatableObjectTag)
    {
        if (IsTutorialEnabled() == false)
        {
            return false;
        }

        // Exact tag match: "Hairdresser" is free during the tutorial, while any tag missing from
        // TutorialBuildings is not.
        return TutorialBuildings.ContainsKey(rotatableObjectTag);
    }

    public static bool CanSpawnClientsWithNormalMethod()
    {
        // For example, with the tutorial on, level 5 gives false and level 6 gives true. With the
        // tutorial off it is always true.
        return IsTutorialEnabled() == false || !(GameState.Get().actualLevel < LEVEL_START_SPAWN_CLIENTS);
    }

    public static IsoObjectPrefabData.SpotData GetEntranceSpot()
    {
        // Builds a new SpotData on every call, so a caller can change the one it gets without
        // affecting later calls.
        return new IsoObjectPrefabData.SpotData()
        {
            direction = new Vector2(1, 0), x = 53, y = 82
        };
    }

    public static IsoEngine.Vector2i GetSpawnPos()
    {
        // Fixed position, independent of the tutorial state and level.
        return new IsoEngine.Vector2i(42, 75);
    }
}
