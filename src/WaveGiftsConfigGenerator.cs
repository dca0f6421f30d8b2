/*
 * Holds wave gift parameters as inspector chunks for BaseConfigGenerator. They range from the
 * unlock level and clients needed, through time-based amounts, to per-reward chances. GetData
 * pairs each chunk with its label, and GetFallback copies the inspector values into a Data
 * instance. Data(float[]) reads every chunk from a flat config array at the start index fixed in
 * its field initializer. TestParse exercises that parse against TestConfig from the context menu.
 */
using UnityEngine;

public class WaveGiftsConfigGenerator : BaseConfigGenerator
{
    [Header("General Params")]
    public BaseConfigGenerator.SingleValueData unlockLevel;
    public BaseConfigGenerator.SingleValueData clientsInWaveToUnlock;

    [Header("Amount Params")]
    public BaseConfigGenerator.MinMaxTimeRangeValueChunk howManyRandomizationBasedOnTime;
    public BaseConfigGenerator.MinMaxTimeRangeValueChunk voucherRewardAmountBasedOnTime;
    public BaseConfigGenerator.MinMaxTimeValueChunk rewardGoalBasedOnTime;
    public BaseConfigGenerator.MinMaxChanceChunk extraRandomization;

    [Header("Randomized Params")]
    public BaseConfigGenerator.MinMaxChanceChunk diamond;

    public BaseConfigGenerator.MinMaxChanceChunk needItems;
    public BaseConfigGenerator.MinMaxChanceChunk storageUpgradeItems;
    public BaseConfigGenerator.MinMaxChanceChunk lessStorageUpgradeItem;
    public BaseConfigGenerator.MinMaxChanceChunk obstaleItems;

    public BaseConfigGenerator.MinMaxChanceChunk spicerTier1Chance;
    public BaseConfigGenerator.MinMaxChanceChunk spicerTier2Chance;
    public BaseConfigGenerator.MinMaxChanceChunk spicerTier3Chance;

    public BaseConfigGenerator.ChanceChunk spicerTier1_elem0Normal_elem1NeededChance;
    public BaseConfigGenerator.ChanceChunk spicerTier2_elem0Normal_elem1NeededChance;
    public BaseConfigGenerator.ChanceChunk spicerTier3_elem0Normal_elem1NeededChance;

    /// <summary>
    /// The tier labels spell out the two-element chance chunks: element 0 is the normal chance and
    /// element 1 the needed chance. The initializer uses Add, so a chunk instance shared by two
    /// fields would throw.
    /// </summary>
    protected override System.Collections.Generic.Dictionary<BaseConfigGenerator.IGenerate, string> GetData()
    {
        return new System.Collections.Generic.Dictionary<BaseConfigGenerator.IGenerate, string>()
        {
            { unlockLevel, "Unlock Level" },
            { clientsInWaveToUnlock, "Clients In Wave To Unlock" },
            { howManyRandomizationBasedOnTime, "How Many Randomization Based On Time" },
            { voucherRewardAmountBasedOnTime, "Voucher Reward Amount Based On Time" },
            { rewardGoalBasedOnTime, "Reward Goal Based On Time" },
            { extraRandomization, "Extra Randomization" },
            { diamond, "Diamonds" },
            { needItems, "Needed Items" },
            { storageUpgradeItems, "Storage Upgrade Item" },
            { lessStorageUpgradeItem, "Less Storage Upgrade Items" },
            { obstaleItems, "Obstacle Items" },
            { spicerTier1Chance, "Spices Tier 1 Chance" },
            { spicerTier2Chance, "Spices Tier 2 Chance" },
            { spicerTier3Chance, "Spices Tier 3 Chance" },
            { spicerTier1_elem0Normal_elem1NeededChance, "Spices Tier 1 | 0 - Normal, 1 - Needed Chances" },
            { spicerTier2_elem0Normal_elem1NeededChance, "Spices Tier 2 | 0 - Normal, 1 - Needed Chances" },
            { spicerTier3_elem0Normal_elem1NeededChance, "Spices Tier 3 | 0 - Normal, 1 - Needed Chances" }
        };
    }

    /// <summary>
    /// The six general and amount chunks are assigned as is, while every randomized chunk passes
    /// through InitFallback, so the two groups reach the fallback in different forms.
    /// </summary>
    public Data GetFallback()
    {
        // The field initializers in Data run first and build default chunks, which these
        // assignments then replace.
        Data fallback = new Data()
        {
            unlockLevel = unlockLevel,
            clientsInWaveToUnlock = clientsInWaveToUnlock,
            howManyRandomizationBasedOnTime = howManyRandomizationBasedOnTime,
            voucherRewardAmountBasedOnTime = voucherRewardAmountBasedOnTime,
            rewardGoalBasedOnTime = rewardGoalBasedOnTime,
            extraRandomization = extraRandomization,
            diamond = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(diamond),
            needItems = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(needItems),
            storageUpgradeItems = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(storageUpgradeItems),
            lessStorageUpgradeItem = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(lessStorageUpgradeItem),
            obstaleItems = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(obstaleItems),
            spicerTier1Chance = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(spicerTier1Chance),
            spicerTier2Chance = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(spicerTier2Chance),
            spicerTier3Chance = BaseConfigGenerator.MinMaxChanceChunk.InitFallback(spicerTier3Chance),
            spicerTier1_elem0Normal_elem1NeededChance = BaseConfigGenerator.ChanceChunk.InitFallback(spicerTier1_elem0Normal_elem1NeededChance),
            spicerTier2_elem0Normal_elem1NeededChance = BaseConfigGenerator.ChanceChunk.InitFallback(spicerTier2_elem0Normal_elem1NeededChance),
            spicerTier3_elem0Normal_elem1NeededChance = BaseConfigGenerator.ChanceChunk.InitFallback(spicerTier3_elem0Normal_elem1NeededChance)
        };

        return fallback;
    }

    /// <summary>
    /// The inspector context menu entry parses TestConfig. Success or failure is only logged, with
    /// the message and stack trace on failure, and nothing is thrown to the editor.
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
    /// The start index of each chunk fixes where it reads in the flat array. The gaps between
    /// starts give the slots each chunk type uses, so the layout must stay free of overlaps when
    /// fields change.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Each SingleValueData takes one slot, here 0 and 1.
        /// </summary>
        public BaseConfigGenerator.SingleValueData unlockLevel = new BaseConfigGenerator.SingleValueData(0);
        public BaseConfigGenerator.SingleValueData clientsInWaveToUnlock = new BaseConfigGenerator.SingleValueData(1);
        /// <summary>
        /// MinMaxTimeRangeValueChunk leaves four slots per element: (2, 4) spans 2 to 17, so the
        /// next chunk starts at 18, and (18, 4) ends before 34.
        /// </summary>
        public BaseConfigGenerator.MinMaxTimeRangeValueChunk howManyRandomizationBasedOnTime = new BaseConfigGenerator.MinMaxTimeRangeValueChunk(2, 4);
        public BaseConfigGenerator.MinMaxTimeRangeValueChunk voucherRewardAmountBasedOnTime = new BaseConfigGenerator.MinMaxTimeRangeValueChunk(18, 4);
        /// <summary>
        /// MinMaxTimeValueChunk leaves three slots per element: four elements from 34 span 12
        /// slots, so the next start is 46.
        /// </summary>
        public BaseConfigGenerator.MinMaxTimeValueChunk rewardGoalBasedOnTime = new BaseConfigGenerator.MinMaxTimeValueChunk(34, 4);
        /// <summary>
        /// Each single-element MinMaxChanceChunk from here on spans three slots, giving starts 46,
        /// 49, 52 and so on up to 70.
        /// </summary>
        public BaseConfigGenerator.MinMaxChanceChunk extraRandomization = new BaseConfigGenerator.MinMaxChanceChunk(46, 1);
        public BaseConfigGenerator.MinMaxChanceChunk diamond = new BaseConfigGenerator.MinMaxChanceChunk(49, 1);
        public BaseConfigGenerator.MinMaxChanceChunk needItems = new BaseConfigGenerator.MinMaxChanceChunk(52, 1);
        public BaseConfigGenerator.MinMaxChanceChunk storageUpgradeItems = new BaseConfigGenerator.MinMaxChanceChunk(55, 1);
        public BaseConfigGenerator.MinMaxChanceChunk lessStorageUpgradeItem = new BaseConfigGenerator.MinMaxChanceChunk(58, 1);
        public BaseConfigGenerator.MinMaxChanceChunk obstaleItems = new BaseConfigGenerator.MinMaxChanceChunk(61, 1);
        public BaseConfigGenerator.MinMaxChanceChunk spicerTier1Chance = new BaseConfigGenerator.MinMaxChanceChunk(64, 1);
        public BaseConfigGenerator.MinMaxChanceChunk spicerTier2Chance = new BaseConfigGenerator.MinMaxChanceChunk(67, 1);
        public BaseConfigGenerator.MinMaxChanceChunk spicerTier3Chance = new BaseConfigGenerator.MinMaxChanceChunk(70, 1);
        /// <summary>
        /// ChanceChunk elements take one slot each, so the three two-element tier chunks sit at
        /// 73–74, 75–76 and 77–78, and a parsed array needs 79 values.
        /// </summary>
        public BaseConfigGenerator.ChanceChunk spicerTier1_elem0Normal_elem1NeededChance = new BaseConfigGenerator.ChanceChunk(73, 2);
        public BaseConfigGenerator.ChanceChunk spicerTier2_elem0Normal_elem1NeededChance = new BaseConfigGenerator.ChanceChunk(75, 2);
        public BaseConfigGenerator.ChanceChunk spicerTier3_elem0Normal_elem1NeededChance = new BaseConfigGenerator.ChanceChunk(77, 2);

        /// <summary>
        /// All chunks read from the same array at their own starts. Any exception a chunk's Parse
        /// throws propagates, which TestParse relies on to report failures.
        /// </summary>
        public Data(float[] values)
        {
            unlockLevel.Parse(values);
            clientsInWaveToUnlock.Parse(values);
            howManyRandomizationBasedOnTime.Parse(values);
            voucherRewardAmountBasedOnTime.Parse(values);
            rewardGoalBasedOnTime.Parse(values);
            extraRandomization.Parse(values);
            diamond.Parse(values);
            needItems.Parse(values);
            storageUpgradeItems.Parse(values);
            lessStorageUpgradeItem.Parse(values);
            obstaleItems.Parse(values);
            spicerTier1Chance.Parse(values);
            spicerTier2Chance.Parse(values);
            spicerTier3Chance.Parse(values);
            spicerTier1_elem0Normal_elem1NeededChance.Parse(values);
            spicerTier2_elem0Normal_elem1NeededChance.Parse(values);
            spicerTier3_elem0Normal_elem1NeededChance.Parse(values);
        }

        public Data()
        {
        }
    }
}
