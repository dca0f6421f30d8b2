/*
 * Scroll list of talk button panels; all of its behavior comes from the generic
 * AbstractScrollUIManager.
 */
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory{
    public class TalkButtonsPanelManager : AbstractScrollUIManager<TalkButtonPanelData, TalkButtonPanelUI>
    {

    }
}
