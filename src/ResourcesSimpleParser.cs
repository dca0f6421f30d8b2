/*
 * Reads and writes resource records as text joined by a separator: type, amount, collected flag
 * and, for medicine, a medicine reference. Parsing goes through the base class, which fills
 * rawDataArray, then reads fields by position and defaults missing ones to 0, false or null.
 * Saving writes the same order. Diamond, coin and mixture gift rewards are turned into matching
 * models. The separator overloads change SEPARATOR on the instance, so the new separator stays in
 * force for later calls.
 */
using System.Text;

public class ResourcesSimpleParser : ResourcesParser<BaseResourceModel>
{
    /// <summary>
    /// Field positions in a record; position 0 is the type that ParseType reads. Example:
    /// "Coin;50;True" gives amount 50 and collected true.
    /// </summary>
    private enum Index
    {
        AMOUNT = 1,
        COLLECTED,
        MEDICINE
    }

    public override BaseResourceModel ParseSingle(string rawData)
    {
        if (!string.IsNullOrEmpty(rawData))
        {
            BaseResourceModel.Resource type = this.ParseType(rawData);
            int amount = 0;
            bool collected = false;
            MedicineRef med = null;
            // Each optional field is read only when the array is long enough; a field that is
            // present but malformed makes int.Parse or bool.Parse throw.
            if (rawDataArray.Length > (int)Index.AMOUNT)
            {
                amount = int.Parse(rawDataArray[(int)Index.AMOUNT]);
            }
            if (rawDataArray.Length > (int)Index.COLLECTED)
            {
                collected = bool.Parse(rawDataArray[(int)Index.COLLECTED]);
            }
            // A medicine record gets a medicine model even when the reference field is absent, and
            // med is then null.
            if (type == BaseResourceModel.Resource.Medicine)
            {
                if (rawDataArray.Length > (int)Index.MEDICINE)
                {
                    med = MedicineRef.Parse((rawDataArray[(int)Index.MEDICINE]));
                }
                // This constructor takes collected before amount, the reverse of
                // SimpleResourceModel's order.
                return new MedicineSimpleResourceModel(type, collected, amount, med);
            }
            return new SimpleResourceModel(type, amount, collected);
        }
        // Null or empty input returns null rather than throwing.
        return null;
    }

    public BaseResourceModel ParseSingle(string rawData, char separator)
    {
        // The separator is stored on the instance rather than kept to this call, so later parses
        // and saves use it too.
        this.SEPARATOR = separator;
        return this.ParseSingle(rawData);
    }

    public override string SaveSingle(BaseResourceModel data)
    {
        if (data != null)
        {
            StringBuilder rawData = new StringBuilder();
            // The enum is written by name, which Enum.Parse in ParseType reads back; bools are
            // written as True or False, which bool.Parse accepts.
            rawData.Append(data.resourceType);
            rawData.Append(SEPARATOR);
            // Example: a medicine with amount 2, collected false and a reference gives
            // "Medicine;2;False;" followed by the reference's ToString.
            if (data.resourceType == BaseResourceModel.Resource.Medicine)
            {
                MedicineSimpleResourceModel temp = (MedicineSimpleResourceModel)data;
                if (temp != null)
                {
                    rawData.Append(temp.amount);
                    rawData.Append(SEPARATOR);
                    rawData.Append(temp.collected);
                    // Without a reference the record ends after the collected flag, and parsing
                    // then leaves med null.
                    if (temp.med != null)
                    {
                        rawData.Append(SEPARATOR);
                        rawData.Append(temp.med.ToString());
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                // Non-medicine records always end after the collected flag.
                SimpleResourceModel temp = (SimpleResourceModel)data;
                if (temp != null)
                {
                    rawData.Append(temp.amount);
                    rawData.Append(SEPARATOR);
                    rawData.Append(temp.collected);
                }
                else
                {
                    return string.Empty;
                }
            }
            return rawData.ToString();
        }
        return string.Empty;
    }

    public string SaveSingle(BaseResourceModel data, char separator)
    {
        this.SEPARATOR = separator;
        return this.SaveSingle(data);
    }

    /// <summary>
    /// Reward types other than these three return null; a mixture's medicine comes from
    /// GetRewardMedicineRef.
    /// </summary>
    public BaseResourceModel ConvertToSingle(GiftReward data)
    {
        if (data != null)
        {
            switch (data.rewardType)
            {
                case GiftRewardType.Diamond:
                    return new SimpleResourceModel(BaseResourceModel.Resource.Diamond, data.amount, data.hasBeenCollected);
                case GiftRewardType.Coin:
                    return new SimpleResourceModel(BaseResourceModel.Resource.Coin, data.amount, data.hasBeenCollected);
                case GiftRewardType.Mixture:
                    {
                        GiftRewardMixture temp = (GiftRewardMixture)data;
                        if (temp != null)
                        {
                            return new MedicineSimpleResourceModel(BaseResourceModel.Resource.Medicine, data.hasBeenCollected, data.amount, temp.GetRewardMedicineRef());
                        }
                        break;
                    }
            }
        }
        return null;
    }
}
