/*
 * Values the income station hover panel shows, filled by IncomeStationHoverInitializer.
 */
namespace MyBeautyFactory {
    public class IncomeStationHoverData {
        public IncomeStationHoverViewStrategy viewStrategy;
        public string incomeHeaderTerm;
        public int incomeAmount;
        public int incomeTime;
        public int incomeChance;
    }
}
