/*
 * Defines the concierge config: bonus chances and enhancement amounts for three classes,
 * cooldowns, ticket costs and two single values. These are edited on the asset and emitted through
 * BaseConfigGenerator.GenerateConfig. The nested Data type is the parsed form. It is either read
 * from a flat float array at fixed offsets, or assembled by GetFallback from the asset's own
 * chunks with their indexes renumbered. TestParse runs Data's parser over TestConfig to check a
 * config line.
 */
using System.Collections.Generic;
using UnityEngine;
public class ConciergeConfigGenerator : BaseConfigGenerator
{
    [Header("Chances of getting bonus")]
    public ChanceChunk bonusClass1_Basic_Elem0Special_Elem1Finest_Elem2;
    public ChanceChunk bonusClass2_Basic_Elem0Special_Elem1Finest_Elem2;
    public ChanceChunk bonusClass3_Basic_Elem0Special_Elem1Finest_Elem2;

    [Header("Amounts of Enhancement")]
    public MinMaxChanceChunk amountClass1_Ordered_Elem0Bonus_Elem1;
    public MinMaxChanceChunk amountClass2_Ordered_Elem0Bonus_Elem1;
    public MinMaxChanceChunk amountClass3_Ordered_Elem0Bonus_Elem1;

    [Header("Cooldowns")]
    public MultiValueData cooldown_Class1_Elem0Class2_Elem1Class3_Elem2;

    [Header("Tickets Cost")]
    public MultiValueData tickets_Class1_Elem0Class2_Elem1Class3_Elem2;

    [Header("Other")]
    public SingleValueData enhancementShopMissingResourcesEnabled; 
    public SingleValueData tutorial_vouchers_amount; 
    
    
    /// <summary>
    /// Keys must be distinct instances, because a duplicate key throws when this collection
    /// initializer adds it. For the emitted line to match Data's offsets, the asset needs exactly 3
    /// entries per bonus chunk, 2 per amount chunk, and 3 cooldowns and 3 tickets.
    /// </summary>
    protected override Dictionary<IGenerate, string> GetData()
    {
        return new Dictionary<IGenerate, string>() 
        {
            { bonusClass1_Basic_Elem0Special_Elem1Finest_Elem2, "Bonus Change For Class 1" },
            { bonusClass2_Basic_Elem0Special_Elem1Finest_Elem2, "Bonus Change For Class 2" },
            { bonusClass3_Basic_Elem0Special_Elem1Finest_Elem2, "Bonus Change For Class 3" },

            { amountClass1_Ordered_Elem0Bonus_Elem1, "Enhancement Amount For Class 1" },
            { amountClass2_Ordered_Elem0Bonus_Elem1, "Enhancement Amount For Class 2" },
            { amountClass3_Ordered_Elem0Bonus_Elem1, "Enhancement Amount For Class 3" },

            { cooldown_Class1_Elem0Class2_Elem1Class3_Elem2, "Cooldown Class 1 | Class 2 | Class 3" },

            { tickets_Class1_Elem0Class2_Elem1Class3_Elem2, "Tickets Class 1 | Class 2 | Class 3" },
            
            { enhancementShopMissingResourcesEnabled, "Enhancement Shop Missing Resources Enabled" },
            { tutorial_vouchers_amount, "Tutorial Vouchers Amount" },
            
        };
    }

    /// <summary>
    /// The default constructor creates fresh chunks, and the object initializer then replaces them
    /// with the asset's own instances. InitFallback renumbers Index in place and returns the same
    /// objects, so the returned Data shares the asset's lists and can change them.
    /// </summary>
    public Data GetFallback()
    {
        var fallback = new Data()
        {
            cooldown_Class1_Elem0Class2_Elem1Class3_Elem2 = cooldown_Class1_Elem0Class2_Elem1Class3_Elem2,
            tickets_Class1_Elem0Class2_Elem1Class3_Elem2 = tickets_Class1_Elem0Class2_Elem1Class3_Elem2,

            bonusClass1_Basic_Elem0Special_Elem1Finest_Elem2 = ChanceChunk.InitFallback(bonusClass1_Basic_Elem0Special_Elem1Finest_Elem2),
            bonusClass2_Basic_Elem0Special_Elem1Finest_Elem2 = ChanceChunk.InitFallback(bonusClass2_Basic_Elem0Special_Elem1Finest_Elem2),
            bonusClass3_Basic_Elem0Special_Elem1Finest_Elem2 = ChanceChunk.InitFallback(bonusClass3_Basic_Elem0Special_Elem1Finest_Elem2),
            
            amountClass1_Ordered_Elem0Bonus_Elem1 = MinMaxChanceChunk.InitFallback(amountClass1_Ordered_Elem0Bonus_Elem1), 
            amountClass2_Ordered_Elem0Bonus_Elem1 = MinMaxChanceChunk.InitFallback(amountClass2_Ordered_Elem0Bonus_Elem1), 
            amountClass3_Ordered_Elem0Bonus_Elem1 = MinMaxChanceChunk.InitFallback(amountClass3_Ordered_Elem0Bonus_Elem1),

            enhancementShopMissingResourcesEnabled = enhancementShopMissingResourcesEnabled,
            
            tutorial_vouchers_amount = tutorial_vouchers_amount

        };
        
        return fallback;
    }

    /// <summary>
    /// Only reports whether parsing throws; the parsed Data is discarded. Success and failure are
    /// both logged at error level.
    /// </summary>
    [ContextMenu("Test Parse")]
    public void TestParse()
    {
        try
        {
            var data = new Data(GetValues(TestConfig));
            Debug.LogError("Success parsed");
        }
        catch(System.Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }
    
    public class Data
    {
        /// <summary>
        /// Offsets are absolute positions in the flat array. The bonus chunks sit at 0, 3 and 6
        /// with one value per entry. The amount chunks sit at 9, 15 and 21 with two entries of
        /// three values each. Cooldowns start at 27, tickets at 30, and the single values at 33 and
        /// 34, so a full line holds 35 values.
        /// </summary>
        public ChanceChunk bonusClass1_Basic_Elem0Special_Elem1Finest_Elem2 = new ChanceChunk(0, 3);
        public ChanceChunk bonusClass2_Basic_Elem0Special_Elem1Finest_Elem2 = new ChanceChunk(3, 3);
        public ChanceChunk bonusClass3_Basic_Elem0Special_Elem1Finest_Elem2 = new ChanceChunk(6, 3);

        public MinMaxChanceChunk amountClass1_Ordered_Elem0Bonus_Elem1 = new MinMaxChanceChunk(9, 2);
        /// <summary>
        /// The offset 9 + 2*3 skips the previous amount chunk: two entries of three values each.
        /// </summary>
        public MinMaxChanceChunk amountClass2_Ordered_Elem0Bonus_Elem1 = new MinMaxChanceChunk(9 + 2*3, 2);
        public MinMaxChanceChunk amountClass3_Ordered_Elem0Bonus_Elem1 = new MinMaxChanceChunk(9 + 2*6, 2);

        public MultiValueData cooldown_Class1_Elem0Class2_Elem1Class3_Elem2 = new MultiValueData(9 + 2*9, 3);

        public MultiValueData tickets_Class1_Elem0Class2_Elem1Class3_Elem2 = new MultiValueData(9 + 2*9 + 3, 3);

        public SingleValueData enhancementShopMissingResourcesEnabled = new SingleValueData(9 + 2*9 + 3 + 3 + 0); 
        public SingleValueData tutorial_vouchers_amount = new SingleValueData(9 + 2*9 + 3 + 3 + 1); 
        
        /// <summary>
        /// The field initializers create every chunk fresh, so each list is empty before Parse
        /// appends to it. Because offsets are absolute, the order of these calls does not change
        /// the result. A line shorter than 35 values throws IndexOutOfRangeException.
        /// </summary>
        public Data(float[] values)
        {
            bonusClass1_Basic_Elem0Special_Elem1Finest_Elem2.Parse(values);
            bonusClass2_Basic_Elem0Special_Elem1Finest_Elem2.Parse(values);
            bonusClass3_Basic_Elem0Special_Elem1Finest_Elem2.Parse(values);

            amountClass1_Ordered_Elem0Bonus_Elem1.Parse(values);
            amountClass2_Ordered_Elem0Bonus_Elem1.Parse(values);
            amountClass3_Ordered_Elem0Bonus_Elem1.Parse(values);

            cooldown_Class1_Elem0Class2_Elem1Class3_Elem2.Parse(values);
            
            tickets_Class1_Elem0Class2_Elem1Class3_Elem2.Parse(values);
            
            enhancementShopMissingResourcesEnabled.Parse(values);
            tutorial_vouchers_amount.Parse(values);

        }

        /// <summary>
        /// Leaves the default, unparsed chunks in place; GetFallback uses this constructor before
        /// swapping them out.
        /// </summary>
        public Data()
        {
        }
    }
}
