/*
 * Holds one collectable's type, amount, optional medicine and economy source, and converts it to
 * and from a '!'-separated string. SaveToString writes the type, then the amount, then the
 * medicine for medicine items. Parse rebuilds an instance from that text. The economy source is
 * not saved, so parsed non-medicine data gets EconomySource.Compromised.
 */
using System.Text;

public class CollectableData
{
    public EconomySource economySource { get; set; }
    /// <summary>
    /// economySource is not assigned here, so a medicine collectable keeps the enum's default
    /// value.
    /// </summary>
    public CollectableData(MedicineRef medicine, int amount)
    {
        Medicine = medicine;
        Amount = amount;
        collectableType = CollectableType.MedicineItem;
    }

    /// <summary>
    /// Medicine stays null for every non-medicine type.
    /// </summary>
    public CollectableData(CollectableType collectableType, int amount, EconomySource economySource = EconomySource.Compromised)
    {
        Medicine = null;
        Amount = amount;
        this.collectableType = collectableType;
        this.economySource = economySource;
    }

    public CollectableType collectableType { get; private set; }

    public MedicineRef Medicine { get; private set; }

    public int Amount { get; private set; }

    /// <summary>
    /// Returns null for empty input, an unknown type name, a non-numeric amount, or a medicine item
    /// whose third field is empty or fails MedicineRef.Parse. For example, "Coin!50!" splits into
    /// "Coin", "50" and "", which gives a Coin of 50.
    /// </summary>
    public static CollectableData Parse(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] data = str.Split('!');
            if (data != null && data.Length > 0)
            {
                int amount = 0;
                if (System.Enum.IsDefined(typeof(CollectableType), data[0]))
                {
                    CollectableType type = (CollectableType)System.Enum.Parse(typeof(CollectableType), data[0]);
                    if (int.TryParse(data[1], out amount))
                    {
                        if (type == CollectableType.MedicineItem)
                        {
                            if (!string.IsNullOrEmpty(data[2]))
                            {
                                MedicineRef medRef = MedicineRef.Parse(data[2]);
                                if (medRef != null)
                                {
                                    return new CollectableData(medRef, amount);
                                }
                            }
                        }
                        else
                        {
                            return new CollectableData(type, amount);
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The output always puts '!' after the amount, so non-medicine types end with an empty third
    /// field.
    /// </summary>
    public string SaveToString()
    {
        var result = new StringBuilder();
        result.Append(Checkers.CheckedEnumValue(collectableType));
        result.Append("!");
        result.Append(Checkers.CheckedAmount(Amount, 0, int.MaxValue, "Collectables amount"));
        result.Append("!");
        if (collectableType == CollectableType.MedicineItem)
        {
            if (Medicine != null)
            {
                result.Append(Checkers.CheckedMedicine(Medicine));
            }
            else
            {
                // A medicine item without a medicine saves as an empty string, which Parse turns
                // back into null.
                return string.Empty;
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Parse matches these member names, so renaming a member makes saved strings of that type stop
    /// parsing.
    /// </summary>
    public enum CollectableType
    {
        Default,
        Coin,
        Diamond,
        Exp,
        MedicineItem,
        GiftBox,
        ClientNotes,
        WaveFinished
    }
}
