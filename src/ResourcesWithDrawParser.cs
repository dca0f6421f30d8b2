/*
 * Converts one reward record between its text form and a BaseResourceModel. ParseSingle reads the
 * type and then four integer fields by position. An optional fifth field becomes a MedicineRef for
 * Medicine records and a float factor for any other type. SaveSingle writes the same fields back
 * in the same order, with SEPARATOR between them. Numbers use the invariant culture, so a factor
 * such as 0.5 reads and writes the same whatever the locale.
 */
using System.Globalization;
using System.Text;

/// <summary>
/// Reads and writes reward records that are rolled when given:
/// "type;min;max;chance;repeat;factor" for coins, diamonds and the most required item, where
/// factor scales the small coin package (coins only), and "Medicine;min;max;chance;repeat;item"
/// for one database item. chance is a percentage; missing trailing fields read as 0 (factor) or
/// null (item).
/// </summary>
public class ResourcesWithDrawParser : ResourcesParser<BaseResourceModel>
{
    /// <summary>
    /// Field positions in rawDataArray. Position 0 holds the type, so MIN starts at 1 and EXTRA is
    /// 5.
    /// </summary>
    private enum Index
    {
        MIN = 1,
        MAX,
        CHANCE,
        REPEAT,
        EXTRA
    }

    public override BaseResourceModel ParseSingle(string rawData)
    {
        if (string.IsNullOrEmpty(rawData))
        {
            return null;
        }

        BaseResourceModel.Resource type = this.ParseType(rawData);
        int min = ReadInt(Index.MIN);
        int max = ReadInt(Index.MAX);
        int chance = ReadInt(Index.CHANCE);
        int repeat = ReadInt(Index.REPEAT);
        // The fifth field is optional. A record that stops after repeat gives an empty extra, so
        // the factor stays 0 or the medicine is null.
        string extra = rawDataArray.Length > (int)Index.EXTRA ? rawDataArray[(int)Index.EXTRA].Trim() : string.Empty;

        if (type == BaseResourceModel.Resource.Medicine)
        {
            MedicineRef medicine = string.IsNullOrEmpty(extra) ? null : MedicineRef.Parse(extra);
            return new MedicineDrawResourceModel(type, min, max, chance, repeat, medicine);
        }

        float factor = 0f;
        if (!string.IsNullOrEmpty(extra))
        {
            // float.Parse throws on text that is not a number, so a bad factor fails the whole
            // record instead of reading as 0.
            factor = float.Parse(extra, CultureInfo.InvariantCulture);
        }

        return new DrawResourceModel(type, min, max, chance, repeat, factor);
    }

    public override string SaveSingle(BaseResourceModel data)
    {
        if (data == null)
        {
            return string.Empty;
        }

        StringBuilder rawData = new StringBuilder();
        rawData.Append(data.resourceType);
        rawData.Append(SEPARATOR);

        MedicineDrawResourceModel medicineModel = data as MedicineDrawResourceModel;
        if (medicineModel != null)
        {
            // AppendNumbers ends with a SEPARATOR, so the extra field follows it directly. A null
            // medicine leaves that field empty, and ParseSingle reads an empty field back as null.
            AppendNumbers(rawData, medicineModel.min, medicineModel.max, medicineModel.chance, medicineModel.repeat);
            rawData.Append((object)medicineModel.med != null ? medicineModel.med.ToString() : string.Empty);
            return rawData.ToString();
        }

        DrawResourceModel drawModel = data as DrawResourceModel;
        if (drawModel != null)
        {
            AppendNumbers(rawData, drawModel.min, drawModel.max, drawModel.chance, drawModel.repeat);
            rawData.Append(drawModel.factorSmallCoinPackage.ToString(CultureInfo.InvariantCulture));
            return rawData.ToString();
        }

        // A model that is neither draw type is written as an empty string, not as a partial
        // record.
        return string.Empty;
    }

    private int ReadInt(Index index)
    {
        // A missing or empty field reads as 0: fields ";5;;50" after the type give min 5, max 0,
        // chance 50 and repeat 0. A field of only spaces is not empty, so it is trimmed to "" and
        // int.Parse throws.
        if (rawDataArray.Length > (int)index && !string.IsNullOrEmpty(rawDataArray[(int)index]))
        {
            return int.Parse(rawDataArray[(int)index].Trim(), CultureInfo.InvariantCulture);
        }

        return 0;
    }

    private void AppendNumbers(StringBuilder rawData, int min, int max, int chance, int repeat)
    {
        rawData.Append(min);
        rawData.Append(SEPARATOR);
        rawData.Append(max);
        rawData.Append(SEPARATOR);
        rawData.Append(chance);
        rawData.Append(SEPARATOR);
        rawData.Append(repeat);
        rawData.Append(SEPARATOR);
    }
}
