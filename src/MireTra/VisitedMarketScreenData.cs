/*
 * Holds the title, exit callback and the two tab button data objects for the visited market
 * screen. It has the same fields as LocalMarketScreenData but is a separate type, because
 * MarketScreenController maps each exact type to its own strategy, here
 * VisitedMarketScreenViewStrategy.
 */
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class VisitedMarketScreenData: IMarketScreenData
    {
        private string screenTitle = string.Empty;
        private UnityEngine.Events.UnityAction onButtonExit;

        private TogglableButtonData playerMarketButtonData;
        private TogglableButtonData globalMarketButtonData;

        public string ScreenTitle
        {
            get { return screenTitle; }
            set { screenTitle = value; }
        }

        public UnityEngine.Events.UnityAction OnButtonExit
        {
            get { return onButtonExit; }
            set { onButtonExit = value; }
        }
        
        public TogglableButtonData PlayerMarketButtonData
        {
            get { return playerMarketButtonData; }
            set { playerMarketButtonData = value; }
        }
        
        public TogglableButtonData GlobalMarketButtonData
        {
            get { return globalMarketButtonData; }
            set { globalMarketButtonData = value; }
        }
    }
}
