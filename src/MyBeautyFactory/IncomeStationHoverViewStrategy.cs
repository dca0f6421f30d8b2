/*
 * Copies the four hover values onto the panel widgets in a fixed order; ClearPanel does nothing.
 */
namespace MyBeautyFactory {
    public class IncomeStationHoverViewStrategy {
        public void SetView(IncomeStationHoverData panelData, IncomeStationHoverUI panelUI) {
            panelUI.SetTitle(panelData.incomeHeaderTerm);
            panelUI.SetCoins(panelData.incomeAmount);
            panelUI.SetTime(panelData.incomeTime);
            panelUI.SetChance(panelData.incomeChance);
        }

        public void ClearPanel(IncomeStationHoverUI panelUI) {}
    }
}
