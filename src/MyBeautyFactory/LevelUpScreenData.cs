using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
    /// <summary>
    /// Values for the level up screen; the default strategy reads only Level and onContinueClick.
    /// </summary>
    public class LevelUpScreenData {
        public int currentExp;
        public int expGoalToNextLevel;
        public int Level;

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public UnityAction onCloseClick;

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public UnityAction onContinueClick;

        /// <summary>
        /// Starts at 1.
        /// </summary>
        public float progressBar = 1;
        public LevelUpPanelViewStrategy viewStrategy;
    }
}
