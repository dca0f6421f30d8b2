/*
 * Holds the input for a confirmation popup: its view strategy, the title and info localization
 * keys, and the close callback.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ConfirmationPopupData
    {
        public ConfirmationPopupViewStrategy strategy;
        public string infoKey;
        public UnityAction onExtiButton;
        public string titleKey;
    }
}
