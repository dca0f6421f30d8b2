/*
 * Holds a medicine offer with an amount and a discount, and converts it to and from a
 * '%'-separated string of item, amount and discount. A round trip holds as long as the medicine's
 * string form is accepted by MedicineRef.Parse.
 */
using System.Text;
using System.Globalization;

namespace Hospital
{
	public class DailyDeal
	{
		private int				amount;
		private float			discount;
		private MedicineRef		item;

		private const string			DELIMITER = "%";

		public DailyDeal(MedicineRef item, int amount, float discount)
		{
			this.item	 = item;
			this.amount	 = amount;
			this.discount = discount;
		}

		public MedicineRef Item
		{
			get { return item; }
		}

		public int Amount
		{
			get { return amount; }
		}

		public float Discount
		{
			get { return discount; }
		}

		public override string ToString() 
		{
			StringBuilder result = new StringBuilder();
			result.Append(item);
			result.Append(DELIMITER);
			result.Append(amount.ToString());
			result.Append(DELIMITER);
			// Invariant culture keeps 0.25 written as "0.25" rather than "0,25" on comma-decimal
			// locales; Parse reads it the same way.
			result.Append(discount.ToString(CultureInfo.InvariantCulture));
			return result.ToString();
		}

		public static DailyDeal Parse(string toParse)
		{
			// Unlike CollectableData.Parse, this throws instead of returning null when a field is
			// missing or is not a number.
			string[] splitted = toParse.Split(DELIMITER[0]);
			MedicineRef item = MedicineRef.Parse(splitted[0]);
			int amount = int.Parse(splitted[1]);
			float discount = float.Parse(splitted[2], CultureInfo.InvariantCulture);
			return new DailyDeal(item, amount, discount);
		}
	}
}
