/*
 * Fills its fixed array of tool slot controllers from a data array of the same length, pairing
 * them by index. On a length mismatch it logs an error and fills none of them.
 */
using UnityEngine;

namespace MyBeautyFactory {
    public class UpgradeToolsPanelUI : MonoBehaviour {
        [SerializeField]
        private UpgradeToolPanelController[] toolPanels;

        public void SetPanelActive(bool setActive) {
            gameObject.SetActive(setActive);
        }

        public void SetToolsPanel(IUpgradeToolPanelData[] toolsData) {
            if (toolPanels.Length != toolsData.Length) {
                Debug.LogError("Upgrade tools number error");
                return;
            }
            for (int i = 0; i < toolsData.Length; i++) {
                toolPanels[i].Initialize(toolsData[i]);
            }
        }
    }
}
