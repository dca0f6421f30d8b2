/*
 * Holds the icon and the current and required counts for a tool slot that already has enough
 * items. Its matching view strategy reads these values through the shared tool-panel data
 * interface.
 */
using UnityEngine;

namespace MyBeautyFactory {
    public class EnoughUpgradeToolPanelData : IUpgradeToolPanelData {
        public Sprite ToolSprite {
            get { return toolSprite; }
            set => toolSprite = value;
        }

        public int CurrentToolAmount {
            get { return currentToolAmount; }
            set => currentToolAmount = value;
        }

        public int RequiredToolAmount {
            get { return requiredToolAmount; }
            set => requiredToolAmount = value;
        }

        private int currentToolAmount;

        private int requiredToolAmount;

        private Sprite toolSprite;
    }
}
