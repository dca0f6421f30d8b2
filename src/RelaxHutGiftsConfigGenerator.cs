/*
 * Exposes relax hut gift parameters as inspector chunks for BaseConfigGenerator and reads them
 * back from a flat float array. The parameters cover tools, spices, diamonds and a
 * returning-player time. GetData labels each inspector chunk, and GetFallback copies the inspector
 * values into a Data instance. Data(float[]) parses a config array in which every chunk reads from
 * the start index fixed in its field initializer. TestParse runs that parse on TestConfig from the
 * inspector context menu.
 */
using UnityEngine;

public class RelaxHutGiftsConfigGenerator : BaseConfigGenerator
{
    [Header("Tools")]
    public BaseConfigGenerator.MinMaxChanceChunk toolsUniqueQuantityRange2;
    public BaseConfigGenerator.ChanceChunk Storage_0Obstacles_1ToolsChance2;
    public BaseConfigGenerator.MinMaxChanceChunk toolsQuantityRangeChancePerUniqueItem2;

    [Header("Spices")]
    public BaseConfigGenerator.MinMaxChanceChunk spicesUniqueQuantityRange2;
    public BaseConfigGenerator.ChanceChunk Spice_tier_1Spice_tier_2Spice_tier3Chance3;
    public BaseConfigGenerator.MinMaxChanceChunk SpiceQuantityRangeChancePerUniqueItem2;

    [Header("Diamonds")]
    public BaseConfigGenerator.ChanceChunk diamondsChance;
    public BaseConfigGenerator.MinMaxChanceChunk spender2;
    public BaseConfigGenerator.MinMaxChanceChunk usedDiamondsRecently2;
    public BaseConfigGenerator.MinMaxChanceChunk returningPlayer2;
    public BaseConfigGenerator.MinMaxChanceChunk regularPlayer2;

    [Header("Other")]
    public BaseConfigGenerator.SingleValueData returningPlayerTime;

    /// <summary>
    /// The collection initializer uses Add, so two fields holding the same chunk instance would
    /// throw ArgumentException when this dictionary is built.
    /// </summary>
    protected override System.Collections.Generic.Dictionary<BaseConfigGenerator.IGenerate, string> GetData()
    {
        return new System.Collections.Generic.Dictionary<BaseConfigGenerator.IGenerate, string>()
        {
            { toolsUniqueQuantityRange2, "Tools Unique Quantity Range" },
            { Storage_0Obstacles_1ToolsChance2, "Storage Tools 1 | Obstacle Tools 2" },
            { toolsQuantityRangeChancePerUniqueItem2, "Quantity Range Chance Per Unique Item Tools" },

            { spicesUniqueQuantityRange2, "Spices Unique Quantity Range" },
            { Spice_tier_1Spice_tier_2Spice_tier3Chance3, "Spices Tier 1 | Spices Tier 2 | Spices Tier 3" },
            { SpiceQuantityRangeChancePerUniqueItem2, "Quantity Range Chance Per Unique Item Spices" },

            { diamondsChance, "Diamonds Chance" },
            { spender2, "Diamonds - Spender" },
            { usedDiamondsRecently2, "Diamonds - Used Recently" },
            { returningPlayer2, "Diamonds - returning player" },
            { regularPlayer2, "Diamonds - regular player" },

            { returningPlayerTime, "returning player Time Value" }
        };
    }

    /// <summary>
    /// The chunks pass through InitFallback, and the inspector names map onto Data's names, for
    /// example spender2 to Diamonds_spender and diamondsChance to DiamondsChance.
    /// returningPlayerTime gets no InitFallback call and is assigned as is.
    /// </summary>
    public Data GetFallback()
    {
        // The parameterless Data constructor still runs the field initializers, so each default
        // chunk is built first and then replaced by the values set here.
        Data fallback = new Data()
        {
            toolsUniqueQuantityRange2 = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(toolsUniqueQuantityRange2),
            Storage_0Obstacles_1ToolsChance2 = BaseConfigGenerator.ChanceChunk.InitFallback(Storage_0Obstacles_1ToolsChance2),
            toolsQuantityRangeChancePerUniqueItem2 = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(toolsQuantityRangeChancePerUniqueItem2),

            spicesUniqueQuantityRange2 = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(spicesUniqueQuantityRange2),
            Spice_tier_1Spice_tier_2Spice_tier3Chance3 = BaseConfigGenerator.ChanceChunk.InitFallback(Spice_tier_1Spice_tier_2Spice_tier3Chance3),
            SpiceQuantityRangeChancePerUniqueItem2 = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(SpiceQuantityRangeChancePerUniqueItem2),

            DiamondsChance = BaseConfigGenerator.ChanceChunk.InitFallback(diamondsChance),
            Diamonds_spender = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(spender2),
            Diamonds_usedDiamondsRecently = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(usedDiamondsRecently2),
            Diamonds_returningPlayer = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(returningPlayer2),
            Diamonds_regularPlayer = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(regularPlayer2),

            ReturningPlayerTime = returningPlayerTime
        };

        return fallback;
    }

    /// <summary>
    /// ContextMenu makes this callable from the component's inspector menu. A parse failure is
    /// logged with its message and stack trace instead of propagating.
    /// </summary>
    [ContextMenu("Test Parse")]
    public void TestParse()
    {
        try
        {
            Data debugData = new Data(GetValues(TestConfig));
            Debug.LogError("Success parsed");
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// The start indices leave three slots per element for each MinMaxChanceChunk and one slot per
    /// ChanceChunk element. For example, MinMaxChanceChunk(0, 2) is followed by a chunk at 6, and
    /// ChanceChunk(20, 3) by one at 23.
    /// </summary>
    public class Data
    {
        public BaseConfigGenerator.MinMaxChanceChunk toolsUniqueQuantityRange2 = new BaseConfigGenerator.MinMaxChanceChunk(0, 2);
        public BaseConfigGenerator.ChanceChunk Storage_0Obstacles_1ToolsChance2 = new BaseConfigGenerator.ChanceChunk(6, 2);
        public BaseConfigGenerator.MinMaxChanceChunk toolsQuantityRangeChancePerUniqueItem2 = new BaseConfigGenerator.MinMaxChanceChunk(8, 2);

        public BaseConfigGenerator.MinMaxChanceChunk spicesUniqueQuantityRange2 = new BaseConfigGenerator.MinMaxChanceChunk(14, 2);
        public BaseConfigGenerator.ChanceChunk Spice_tier_1Spice_tier_2Spice_tier3Chance3 = new BaseConfigGenerator.ChanceChunk(20, 3);
        public BaseConfigGenerator.MinMaxChanceChunk SpiceQuantityRangeChancePerUniqueItem2 = new BaseConfigGenerator.MinMaxChanceChunk(23, 2);

        /// <summary>
        /// A single chance slot at 29 sits between the spice chunk ending at 28 and the diamond
        /// ranges starting at 30.
        /// </summary>
        public BaseConfigGenerator.ChanceChunk DiamondsChance = new BaseConfigGenerator.ChanceChunk(29, 1);

        /// <summary>
        /// The four diamond ranges each hold two elements and are spaced six slots apart: 30, 36,
        /// 42 and 48.
        /// </summary>
        public BaseConfigGenerator.MinMaxChanceChunk Diamonds_spender = new BaseConfigGenerator.MinMaxChanceChunk(30, 2);
        public BaseConfigGenerator.MinMaxChanceChunk Diamonds_usedDiamondsRecently = new BaseConfigGenerator.MinMaxChanceChunk(36, 2);
        public BaseConfigGenerator.MinMaxChanceChunk Diamonds_returningPlayer = new BaseConfigGenerator.MinMaxChanceChunk(42, 2);
        public BaseConfigGenerator.MinMaxChanceChunk Diamonds_regularPlayer = new BaseConfigGenerator.MinMaxChanceChunk(48, 2);

        /// <summary>
        /// Slot 54 is the last in the layout, so a parsed array needs at least 55 values. A chunk
        /// inserted or grown above overlaps the next one unless the later starts move too.
        /// </summary>
        public BaseConfigGenerator.SingleValueData ReturningPlayerTime = new BaseConfigGenerator.SingleValueData(54);


        /// <summary>
        /// Every chunk parses from the same shared array, so the caller must supply the full
        /// layout. Exceptions from Parse reach the caller, and TestParse is where they are caught
        /// and logged.
        /// </summary>
        public Data(float[] values)
        {
            toolsUniqueQuantityRange2.Parse(values);
            Storage_0Obstacles_1ToolsChance2.Parse(values);
            toolsQuantityRangeChancePerUniqueItem2.Parse(values);

            spicesUniqueQuantityRange2.Parse(values);
            Spice_tier_1Spice_tier_2Spice_tier3Chance3.Parse(values);
            SpiceQuantityRangeChancePerUniqueItem2.Parse(values);

            DiamondsChance.Parse(values);

            Diamonds_spender.Parse(values);
            Diamonds_usedDiamondsRecently.Parse(values);
            Diamonds_returningPlayer.Parse(values);
            Diamonds_regularPlayer.Parse(values);

            ReturningPlayerTime.Parse(values);
        }

        public Data()
        {
        }
    }
}
