/*
 * Holds the title, exit callback and the two tab button data objects for the player's own market
 * screen. LocalMarketScreenViewStrategy casts to this type and reads all four values. Because
 * MarketScreenController chooses the strategy by exact runtime type, this class stays distinct
 * from VisitedMarketScreenData even though their fields match.
 */
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class LocalMarketScreenData: IMarketScreenData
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
