/*
 * Holds the quit popup's confirm and cancel actions and the strategy that wires them to buttons.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class QuitGamePopupData
    {
        public UnityAction onCancelClicked;
        public UnityAction onConfirmClicked;
        public QuitGamePopupViewStrategy viewStrategy;
    }
}
