// The host's part of the box opening screens' prefabs: each box's opening animation, its states and its clips' events.
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Each box of the opening screens (loot, story, premium and concierge boxes, the treasure chest) has its opening
    /// animation on an object of its own with an Animator, whose opening clip ends in an event that calls
    /// BoxOpeningAnimation.AnimFinished there. The state in which a premium or concierge box shows up carries
    /// PremiumBoxTrigger: the premium box shows up as it opens, the concierge box as soon as it is shown.
    /// </summary>
    public static class Boxes
    {
        // Invented (no clips here): how long a box's opening clip runs, in seconds.
        const float OpeningSeconds = 1f;
        const string ShowingUpTag = "BoxShowingup";

        /// <summary>Puts an Animator with its states and clips' events beside each box opening animation still without them.</summary>
        public static void Place(GameObject root)
        {
            foreach (BoxOpeningAnimation box in root.GetComponentsInChildren<BoxOpeningAnimation>(true))
            {
                if (box.GetComponent<ClipEvents>() != null) continue;
                Transform owner = box.transform.parent;
                bool premium = owner != null && owner.GetComponent<PremiumBoxController>() != null;
                bool concierge = owner != null && owner.GetComponent<ConciergeBoxController>() != null;
                string opening = owner != null && owner.GetComponent<MyBeautyFactory.TreasureChestController>() != null ? "TreasureChest_UI_opening_Xmass" : "Open";
                RuntimeAnimatorController controller = new RuntimeAnimatorController();
                // The state the box rests in until it opens: the closed box, or the concierge box showing up.
                if (concierge) controller.AddState("ShowingUp", null, ShowingUpTag, ScriptableObject.CreateInstance<PremiumBoxTrigger>());
                else controller.AddState("Closed", null);
                if (premium) controller.AddState(opening, null, ShowingUpTag, ScriptableObject.CreateInstance<PremiumBoxTrigger>());
                else controller.AddState(opening, null);
                Animator animator = box.GetComponent<Animator>();
                if (animator == null) animator = box.gameObject.AddComponent<Animator>();
                animator.runtimeAnimatorController = controller;
                ClipEvents events = box.gameObject.AddComponent<ClipEvents>();
                if (concierge) events.entry = "ShowingUp";
                events.Add(opening, OpeningSeconds, "AnimFinished");
            }
        }
    }
}
