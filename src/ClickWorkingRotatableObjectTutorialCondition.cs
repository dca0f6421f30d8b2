/*
 * Decides whether a click on a working rotatable object is allowed at the current tutorial step.
 * IsFulfilled runs its checks in order. Massage-tagged objects are blocked during parts of diah
 * chapter 1 and the listed steps. Diagnostic rooms depend on the service popup and the active
 * step's controller. Other objects depend on the tag table and the player's level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using UnityEngine;

public class ClickWorkingRotatableObjectTutorialCondition : BaseTutorialLinearCondition
{
    private readonly RotatableObject rotatableObject;

    /// <summary>
    /// Only the keys are read, through ContainsKey; the StepTag values play no part in the result.
    /// </summary>
    private Dictionary<string, StepTag> targetingRotatableObjects = new Dictionary<string, StepTag>
    {
        {"ProductStorage", StepTag.None},
        {"PlantStorage", StepTag.None},
    };

    /// <summary>
    /// Steps during which a massage-tagged DiagnosticRoom can't be clicked.
    /// </summary>
    private List<StepTag> blockMassageRoomSteps = new List<StepTag>
    {
        StepTag.level_2,
        StepTag.name_spa_intro,
    };

    public ClickWorkingRotatableObjectTutorialCondition(RotatableObject rotatableObject)
    {
        this.rotatableObject = rotatableObject;
    }

    public override bool IsFulfilled()
    {
        if (rotatableObject.Tag == "Massage")
        {
            // Relies on StepTag declaration order: diah_chapter_1_start, or any tag from
            // hand_relax_1 through chapter_1_complete inclusive, blocks the click.
            if (currentStepTag == StepTag.diah_chapter_1_start || (currentStepTag >= StepTag.diah_chapter_1_task_1_hand_relax_1   && currentStepTag <= StepTag.diah_chapter_1_complete))
            {
                return false;
            }
        }

        if (rotatableObject is DiagnosticRoom && rotatableObject.Tag == "Massage" && blockMassageRoomSteps.Contains(currentStepTag))
        {
            return false;
        }

        var diagnosticRoom = rotatableObject as DiagnosticRoom;
        if (diagnosticRoom != null)
        {
            if (rotatableObject.Tag == "Massage")
            {
                if (currentStepTag == StepTag.first_client_add_to_queue
                    || currentStepTag == StepTag.first_client_speed_up)
                {
                    // During these first-client steps, the massage room refuses clicks while the
                    // service popup is already on the stack.
                    if (UIManager.isPanelOnStack(UiPanel.ServicePopup))
                    {
                        return false;
                    }
                }
            }

            // With no step to consult, nothing restricts the room.
            if (step == null)
            {
                return true;
            }
            
            // Only a SmallTalkOnIconClickStep controller can block, and only while its step is
            // inactive; any other controller allows the click.
            return stepInfo.ControllerName != typeof(SmallTalkOnIconClickStep).Name || step.IsActive();
        }      

        // Objects whose tag isn't in the table need no level check.
        if (!targetingRotatableObjects.ContainsKey(rotatableObject.Tag))
        {
            return true;
        }

        if (targetingRotatableObjects.ContainsKey(rotatableObject.Tag))
        {
            // Listed tags unlock at level 4: level 3 gives false, level 4 gives true.
            return GameState.Get().actualLevel >= 4;
        }

        return GameState.Get().actualLevel >= 3;
    }
}
