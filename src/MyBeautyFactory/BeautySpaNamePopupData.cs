/*
 * Model for the spa name popup: the exit callback plus the data for its text input panel.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{

    public class BeautySpaNamePopupData
    {
        public UnityAction onExitButtonPress;
        public TextInputPanelData textInputPanelData;
    }
}
