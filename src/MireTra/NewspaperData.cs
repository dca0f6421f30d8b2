/*
 * Data carrier for one newspaper view: cover resource path, spa name, close callback, and the
 * strategy that chooses which UI elements appear. Both strings start out empty instead of null.
 */
using UnityEngine.Events;

namespace MireTra
{
    public class NewspaperData
    {
        NewspaperViewStrategy viewStrategy;

        UnityAction closeAction;

        string frontCoverPath = string.Empty;
        string spaName = string.Empty;

        public string FrontCoverPath { get => frontCoverPath; set => frontCoverPath = value; }
        public string SpaName { get => spaName; set => spaName = value; }
        public NewspaperViewStrategy ViewStrategy { get => viewStrategy; set => viewStrategy = value; }
        public UnityAction CloseAction { get => closeAction; set => closeAction = value; }
    }
}
