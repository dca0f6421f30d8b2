/*
 * Scroll list of quest task panels; all of its behavior comes from AbstractScrollUIManager.
 */
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.UI;
using SmartUI;

namespace MyBeautyFactory{
    public class TasksScrollPanelManager : AbstractScrollUIManager<QuestsTaskPanelData, QuestsTaskPanelUI>
    {

    }
}
