using System.Text;
using Hospital;
using TMPro;
using UnityEngine;

namespace SimpleUI
{
    /// <summary>
    /// Base of the hovers of objects with a mastery level: the mastership button shows the
    /// object's stars (its level) and buys the next level when the object may rise; the stars are
    /// refreshed whenever the level changes while the hover is open.
    /// </summary>
    public abstract class MastershipHover : BaseHover
    {
        [SerializeField] protected GameObject mastershipButton = null;
        [SerializeField] protected DiagnosticRoomStars mastershipStars = null;
        [SerializeField] protected TextMeshProUGUI mastershipLevelText = null;

        /// <summary>
        /// The object whose mastery the hover shows.
        /// </summary>
        protected MasterableRotatableObject masterable;

        /// <summary>
        /// Shows the mastership button for the object (hidden when it has no mastery config) with
        /// as many stars as its level.
        /// </summary>
        protected void SetMastershipButton(MasterableRotatableObject masterableObject)
        {
            masterable = masterableObject;
            bool hasMastery = masterable != null && masterable.MasterableConfigData != null;
            if (mastershipButton != null)
            {
                mastershipButton.SetActive(hasMastery);
            }
            if (!hasMastery)
            {
                return;
            }
            if (mastershipStars != null)
            {
                mastershipStars.SetAppearance(masterable.CurrentMasteryLevel);
            }
            if (mastershipLevelText != null)
            {
                mastershipLevelText.text = masterable.CurrentMasteryLevel.ToString();
            }
        }

        /// <summary>
        /// Buys the next mastery level of the object (for diamonds; the diamond shop opens when
        /// they are short) when the player's level allows it.
        /// </summary>
        public virtual void ButtonMastership()
        {
            if (masterable == null || masterable.MasterableConfigData == null || !masterable.CanUpdateMastery())
            {
                return;
            }
            bool notBought = false;
            masterable.BuyUpgrade(ref notBought);
            if (!notBought)
            {
                UpdateStars();
            }
        }

        /// <summary>
        /// Shows the object's current level again.
        /// </summary>
        public virtual void UpdateStars()
        {
            SetMastershipButton(masterable);
        }

        /// <summary>
        /// Sizes the hover frame for the number of slots the hover shows.
        /// </summary>
        protected abstract void SetHoverFrame(int queueSize);

        /// <summary>
        /// Breaks the text at spaces into lines of at most maxLineLength characters (a longer word
        /// stands on a line of its own).
        /// </summary>
        protected static string DivideStringIntoLines(string text, int maxLineLength)
        {
            if (string.IsNullOrEmpty(text) || maxLineLength <= 0 || text.Length <= maxLineLength)
            {
                return text;
            }
            StringBuilder result = new StringBuilder();
            int lineLength = 0;
            foreach (string word in text.Split(' '))
            {
                if (word.Length == 0)
                {
                    continue;
                }
                if (lineLength > 0 && lineLength + 1 + word.Length > maxLineLength)
                {
                    result.Append('\n');
                    lineLength = 0;
                }
                else if (lineLength > 0)
                {
                    result.Append(' ');
                    lineLength++;
                }
                result.Append(word);
                lineLength += word.Length;
            }
            return result.ToString();
        }
    }
}
