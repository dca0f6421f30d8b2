/*
 * Pairs a medicine reference with an integer quantity in two public, mutable fields.
 */
namespace Hospital
{
    public class MedicineAmount
    {
        public MedicineRef medicine;
        public int amount;

        public MedicineAmount(MedicineRef medicine, int amount)
        {
            this.medicine = medicine;
            this.amount = amount;
        }
    }
}
