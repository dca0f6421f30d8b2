/*
 * Provides a ScriptableObject base for configs that are edited in the inspector, flattened into
 * one separator-joined line of numbers, and parsed back into typed chunks. A subclass maps its
 * chunk fields to labels in GetData. GenerateConfig asks each chunk to append its numbers to a
 * shared list, then logs the joined line and a readable description. Parsing runs the other way:
 * GetValues turns the text into a float array, and each chunk reads its own fixed slice from its
 * startingIndex. ChanceDataRandomizer then picks one entry from a chance chunk by weighted slots,
 * and can optionally leave room for no pick at all.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public abstract class BaseConfigGenerator : ScriptableObject
{
    /// <summary>
    /// This is a shared, mutable static. Every Description method and GenerateConfig use it as the
    /// line break, so changing it affects all generators at once.
    /// </summary>
    public static string NEW_LINE = "\n";

    [Header("Test Parse")]
    public string TestConfig;
    /// <summary>
    /// GenerateConfig joins values with this character and GetValues splits on it, so both
    /// directions agree on the delimiter.
    /// </summary>
    [HideInInspector] public char SEPARATOR = '/';

    public int level = 1;
    
    /// <summary>
    /// The flat line carries no names or counts. Subclasses must therefore keep the enumeration
    /// order of these entries, and the number of items in each chunk, in step with the
    /// startingIndex offsets their parser uses.
    /// </summary>
    protected abstract Dictionary<IGenerate, string> GetData();

    /// <summary>
    /// Returns an empty array for null or empty input. Each segment goes through float.Parse with
    /// the current culture. A blank segment, such as one left by a trailing separator, or any
    /// non-number throws FormatException instead of being skipped. Example: "0.5/10/20" gives [0.5,
    /// 10, 20].
    /// </summary>
    protected float[] GetValues(string unparsedData)
    {
        var list = new List<float>();
        
        if(!string.IsNullOrEmpty(unparsedData))
        {
            var value = unparsedData.Split(SEPARATOR);

            if(value != null && value.Length > 0)
            {
                for(int i = 0; i < value.Length; i++)
                {
                    list.Add(float.Parse(value[i]));
                }
            }
        }
        
        return list.ToArray();
    }

    /// <summary>
    /// Walks GetData's entries in the order the dictionary enumerates them. Each chunk appends its
    /// values to one flat list, while its label and Description go to a separate text. Both logs
    /// start with the asset name with its first letter lowercased, so "ConciergeConfig" becomes
    /// "conciergeConfig"; an empty name throws at name[0]. Both results are written with
    /// Debug.LogError.
    /// </summary>
    [ContextMenu("GenerateConfig")]
    public void GenerateConfig()
    {
        var data = GetData();
        var list = new List<string>();

        StringBuilder descriptions = new StringBuilder();
        descriptions.Append($"{char.ToLowerInvariant(name[0]) + name.Substring(1)}");
        descriptions.Append(NEW_LINE);

        foreach(var entry in data)
        {
            // The order of these calls fixes each value's position in the output line, which the
            // parser's startingIndex offsets must match.
            entry.Key.AddParams(list);
            descriptions.Append(entry.Value);
            descriptions.Append(NEW_LINE);

            descriptions.Append(entry.Key.Description());
        }
        
        var value = new StringBuilder();

        // The values were stringified with ToString in the current culture, which is the same
        // culture GetValues parses with.
        string stringValue = string.Join(SEPARATOR.ToString(), list.ToArray());
        
        value.Append($"{char.ToLowerInvariant(name[0]) + name.Substring(1)}");
        value.Append(NEW_LINE);
        value.Append(stringValue);
        
        Debug.LogError(value.ToString());
        Debug.LogError(descriptions.ToString());
    }

    /// <summary>
    /// A chance entry that also carries an integer amount range. Stringify renders Chance 0.25, Min
    /// 3, Max 7 as "25% 3-7".
    /// </summary>
    [System.Serializable]
    public class MinMaxChanceData : ChanceData
    {
        [Range(0, 10000)]
        public int Min;
        [Range(0, 10000)]
        public int Max;

        public override int GetRandomizedValue()
        {
            return GameState.RandomNumber(Min, Max+1);
        }

        public override string Stringify()
        {
            return $"{Mathf.FloorToInt(Chance * 100f)}% {Min}-{Max}";
        }
    }

    /// <summary>
    /// Pairs a time window with a value range, rendered for example as "5s-10s : 1-3". Its chunk's
    /// GetRandomizedData returns null, so this type only takes part in parsing and generating.
    /// </summary>
    [System.Serializable]
    public class MinMaxTimeValueRangeData : IRandomizedData
    {
        [Range(0, 10000)]
        public int MinTime;
        [Range(0, 10000)]
        public int MaxTime;
        [Range(0, 10000)]
        public int MinValue;
        [Range(0, 10000)]
        public int MaxValue;
        
        public float GetChance()
        {
            throw new System.NotImplementedException();
        }

        public int GetDataIndex()
        {
            throw new System.NotImplementedException();
        }

        public int GetRandomizedValue()
        {
            throw new System.NotImplementedException();
        }

        public string Stringify()
        {
            return $"{MinTime}s-{MaxTime}s : {MinValue}-{MaxValue}";
        }
    }
    
    /// <summary>
    /// Pairs a time window with a single value, rendered for example as "5s-10s : 2". Its chunk's
    /// GetRandomizedData also returns null.
    /// </summary>
    [System.Serializable]
    public class MinMaxTimeValueData : IRandomizedData
    {
        [Range(0, 10000)]
        public int MinTime;
        [Range(0, 10000)]
        public int MaxTime;
        [Range(0, 10000)]
        public int Value;
        
        public float GetChance()
        {
            throw new System.NotImplementedException();
        }

        public int GetDataIndex()
        {
            throw new System.NotImplementedException();
        }

        public int GetRandomizedValue()
        {
            throw new System.NotImplementedException();
        }

        public string Stringify()
        {
            return $"{MinTime}s-{MaxTime}s : {Value}";
        }
    }

    /// <summary>
    /// Base weighted entry. Chance, in the range 0..1, is the weight ChanceDataRandomizer turns
    /// into slots. Index is the entry's position within its chunk; it is hidden in the inspector,
    /// so it is set by Parse or InitFallback. GetRandomizedValue returns 0 here, and
    /// MinMaxChanceData overrides it.
    /// </summary>
    [System.Serializable]
    public class ChanceData : IRandomizedData
    {
        [Range(0,1f)]
        public float Chance;
        [HideInInspector]
        public int Index;

        public float GetChance() => Chance;
        public int GetDataIndex() => Index;
        public virtual int GetRandomizedValue()
        {
            return 0;
        }

        public virtual string Stringify()
        {
            // The percentage is truncated, so a Chance of 0.255 shows as "25%".
            return $"{Mathf.FloorToInt(Chance * 100f)}%";
        }
    }

    /// <summary>
    /// Describes a fixed block in the flat array. startingIndex is the absolute position of the
    /// block's first value, and count is the number of records; each subclass uses its own number
    /// of values per record.
    /// </summary>
    public abstract class BaseChunk
    {
        protected readonly int startingIndex;
        protected readonly int count;
        
        public abstract void Parse(float[] _params);
        public abstract IRandomizedData GetRandomizedData(bool couldRandomizeNothing = true, List<int> lockedIndexes = null);

        public BaseChunk(int startingIndex, int count)
        {
            this.startingIndex = startingIndex;
            this.count = count;
        }
    }
    
    //This class could be inherited when multiple properties are necessary
    [System.Serializable]
    public class MinMaxChanceChunk : BaseChunk, IGenerate
    {
        [SerializeField]
        public List<MinMaxChanceData> list = new List<MinMaxChanceData>();
        
        public MinMaxChanceChunk(int startingIndex, int count) : base(startingIndex, count)
        {
        }

        /// <summary>
        /// Produces one Stringify line per entry, each followed by NEW_LINE, for the human-readable
        /// log.
        /// </summary>
        public string Description()
        {
            StringBuilder descriptions = new StringBuilder();
            foreach (var data in list)
            {
                descriptions.Append(data.Stringify());
                descriptions.Append(NEW_LINE);
            }

            return descriptions.ToString();
        }
        
        /// <summary>
        /// Writes chance, min and max per entry, which is the same three-value order Parse reads.
        /// </summary>
        public void AddParams(List<string> paramsList)
        {
            foreach(var data in list)
            {
                paramsList.Add(data.Chance.ToString());
                paramsList.Add(data.Min.ToString());
                paramsList.Add(data.Max.ToString());
            }
        }
        
        /// <summary>
        /// Reads count records of three values starting at startingIndex. It appends to list
        /// without clearing it, so a second call duplicates entries. The int cast truncates Min and
        /// Max toward zero. Example: startingIndex 9 with count 2 reads indices 9-11, then 12-14.
        /// An array shorter than startingIndex + 3*count throws IndexOutOfRangeException.
        /// </summary>
        public override void Parse(float[] _params)
        {
            var index = startingIndex;
            for (int i = 0; i < count; i++)
            {
                list.Add(new MinMaxChanceData()
                {
                    Index = i,
                    Chance = _params[index],
                    Min = (int) _params[index+1],
                    Max = (int) _params[index+2],
                });
                
                index += 3;
            }
        }

        /// <summary>
        /// Makes a weighted pick among this chunk's entries; see ChanceDataRandomizer for the
        /// empty, locked and no-pick cases.
        /// </summary>
        public override IRandomizedData GetRandomizedData(bool couldRandomizeNothing = true, List<int> lockedIndexes = null)
        {
            return ChanceDataRandomizer.RandomizeData(list.Cast<IRandomizedData>().ToList(), couldRandomizeNothing, lockedIndexes);
        }
        
        /// <summary>
        /// Renumbers each entry's Index to its list position, in place on the given instance, and
        /// returns that same instance, so the result shares its entries with the caller's object. A
        /// null or empty list is left untouched.
        /// </summary>
        public static MinMaxChanceChunk InitFallback(MinMaxChanceChunk data)
        {
            if(data.list != null && data.list.Count > 0)
            {
                for(int i = 0; i < data.list.Count; i++)
                {
                    int _i = i;
                    data.list[i].Index = _i;
                }
            }

            return data;
        }
    }
    
    //This class could be inherited when multiple properties are necessary
    [System.Serializable]
    public class MinMaxTimeRangeValueChunk : BaseChunk, IGenerate
    {
        [SerializeField]
        public List<MinMaxTimeValueRangeData> list = new List<MinMaxTimeValueRangeData>();
        
        public MinMaxTimeRangeValueChunk(int startingIndex, int count) : base(startingIndex, count)
        {
        }

        public string Description()
        {
            StringBuilder descriptions = new StringBuilder();
            foreach (var data in list)
            {
                descriptions.Append(data.Stringify());
                descriptions.Append(NEW_LINE);
            }

            return descriptions.ToString();
        }
        
        /// <summary>
        /// Writes four values per entry, in the same order Parse reads them.
        /// </summary>
        public void AddParams(List<string> paramsList)
        {
            foreach(var data in list)
            {
                paramsList.Add(data.MinTime.ToString());
                paramsList.Add(data.MaxTime.ToString());
                paramsList.Add(data.MinValue.ToString());
                paramsList.Add(data.MaxValue.ToString());
            }
        }
        
        /// <summary>
        /// Reads four values per record: min time, max time, min value and max value. Unlike the
        /// chance chunks, it does not set Index. It also appends to list without clearing it.
        /// </summary>
        public override void Parse(float[] _params)
        {
            var index = startingIndex;
            for (int i = 0; i < count; i++)
            {
                list.Add(new MinMaxTimeValueRangeData()
                {
                    MinTime = (int) _params[index],
                    MaxTime = (int) _params[index + 1],
                    MinValue = (int) _params[index + 2],
                    MaxValue = (int) _params[index + 3],
                });
                
                index += 4;
            }
        }

        /// <summary>
        /// Returns null, so callers get no entry from this chunk.
        /// </summary>
        public override IRandomizedData GetRandomizedData(bool couldRandomizeNothing = true, List<int> lockedIndexes = null)
        {
            return null;
        }
    }
    
    //This class could be inherited when multiple properties are necessary
    [System.Serializable]
    public class MinMaxTimeValueChunk : BaseChunk, IGenerate
    {
        [SerializeField]
        public List<MinMaxTimeValueData> list = new List<MinMaxTimeValueData>();
        
        public MinMaxTimeValueChunk(int startingIndex, int count) : base(startingIndex, count)
        {
        }

        public string Description()
        {
            StringBuilder descriptions = new StringBuilder();
            foreach (var data in list)
            {
                descriptions.Append(data.Stringify());
                descriptions.Append(NEW_LINE);
            }

            return descriptions.ToString();
        }
        
        /// <summary>
        /// Writes three values per entry: min time, max time and value.
        /// </summary>
        public void AddParams(List<string> paramsList)
        {
            foreach(var data in list)
            {
                paramsList.Add(data.MinTime.ToString());
                paramsList.Add(data.MaxTime.ToString());
                paramsList.Add(data.Value.ToString());
            }
        }
        
        /// <summary>
        /// Reads three values per record: min time, max time and value. No Index is set, and list
        /// is appended to rather than replaced.
        /// </summary>
        public override void Parse(float[] _params)
        {
            var index = startingIndex;
            for (int i = 0; i < count; i++)
            {
                list.Add(new MinMaxTimeValueData()
                {
                    MinTime = (int) _params[index],
                    MaxTime = (int) _params[index+1],
                    Value = (int) _params[index+2],
                });
                
                index += 3;
            }
        }
        
        public override IRandomizedData GetRandomizedData(bool couldRandomizeNothing = true, List<int> lockedIndexes = null)
        {
            return null;
        }
    }

    //This class could be inherited when multiple properties are necessary
    [System.Serializable]
    public class ChanceChunk : BaseChunk, IGenerate
    {
        [SerializeField]
        public List<ChanceData> list = new List<ChanceData>();
        
        public ChanceChunk(int startingIndex, int count) : base(startingIndex, count)
        {
        }

        public string Description()
        {
            StringBuilder descriptions = new StringBuilder();
            foreach (var data in list)
            {
                descriptions.Append(data.Stringify());
                descriptions.Append(NEW_LINE);
            }

            return descriptions.ToString();
        }
        
        /// <summary>
        /// Writes one value per entry, which is the chance itself.
        /// </summary>
        public void AddParams(List<string> paramsList)
        {
            foreach(var data in list)
            {
                paramsList.Add(data.Chance.ToString());
            }
        }
        
        /// <summary>
        /// Uses a stride of one: record i is _params[startingIndex + i] and gets Index i.
        /// </summary>
        public override void Parse(float[] _params)
        {
            var index = startingIndex;
            for (int i = 0; i < count; i++)
            {
                list.Add(new ChanceData()
                {
                    Index = i,
                    Chance = _params[index],
                });
                
                index += 1;
            }
        }
        
        public override IRandomizedData GetRandomizedData(bool couldRandomizeNothing = true, List<int> lockedIndexes = null)
        {
            return ChanceDataRandomizer.RandomizeData(list.Cast<IRandomizedData>().ToList(), couldRandomizeNothing, lockedIndexes);
        }
        
        /// <summary>
        /// Performs the same in-place Index renumbering as MinMaxChanceChunk.InitFallback and
        /// returns the same instance.
        /// </summary>
        public static ChanceChunk InitFallback(ChanceChunk data)
        {
            if(data.list != null && data.list.Count > 0)
            {
                for(int i = 0; i < data.list.Count; i++)
                {
                    int _i = i;
                    data.list[i].Index = _i;
                }
            }

            return data;
        }
    }

    /// <summary>
    /// A plain run of count floats starting at startingIndex, with no structure per value.
    /// </summary>
    [System.Serializable]
    public class MultiValueData : BaseChunk, IGenerate
    {
        public List<float> Values = new List<float>();

        public MultiValueData(int startingIndex, int count) : base(startingIndex, count)
        {
        }

        public void AddParams(List<string> paramsList)
        {
            foreach(var data in Values)
            {
                paramsList.Add(data.ToString());
            }
        }

        public string Description()
        {
            StringBuilder descriptions = new StringBuilder();
            foreach (var data in Values)
            {
                descriptions.Append(data.ToString());
                descriptions.Append(NEW_LINE);
            }

            return descriptions.ToString();
        }

        public override IRandomizedData GetRandomizedData(bool couldRandomizeNothing = true, List<int> lockedIndexes = null)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Appends count consecutive values; startingIndex 27 with count 3 reads indices 27, 28 and
        /// 29.
        /// </summary>
        public override void Parse(float[] _params)
        {
            var index = startingIndex;
            for (int i = 0; i < count; i++)
            {
                Values.Add(_params[index]);

                index += 1;
            }
        }
    }

    /// <summary>
    /// Holds one float at a fixed index. It is not a BaseChunk, so it only parses and generates and
    /// offers no randomized pick.
    /// </summary>
    [System.Serializable]
    public class SingleValueData : IGenerate
    {
        protected readonly int startingIndex;
        public float Value;

        public SingleValueData(int startingIndex)
        {
            this.startingIndex = startingIndex;
        }

        public void AddParams(List<string> paramsList)
        {
            paramsList.Add(this.Value.ToString());
        }

        public string Description()
        {
            StringBuilder descriptions = new StringBuilder();
            descriptions.Append(Value.ToString());
            descriptions.Append(NEW_LINE);

            return descriptions.ToString();
        }

        public void Parse(float[] _params)
        {
            // Overwrites instead of appending, so repeated parses keep a single value. A
            // startingIndex past the end of the array throws.
            Value = _params[startingIndex];
        }
    }
    
    /// <summary>
    /// Implemented by everything GenerateConfig can emit. AddParams appends a fixed number of
    /// strings per item, in the order the matching Parse reads them. Description returns readable
    /// text for the log.
    /// </summary>
    public interface IGenerate
    {
        void AddParams(List<string> paramsList);
        
        string Description();
    }
    
    /// <summary>
    /// Defines what ChanceDataRandomizer needs from an entry: a 0..1 weight from GetChance, plus a
    /// value and an index the caller can read from the chosen entry.
    /// </summary>
    public interface IRandomizedData
    {
        float GetChance();
        int GetRandomizedValue();
        int GetDataIndex();
    }
    
    protected class ChanceDataRandomizer
    {
        const int MAX_RANDOM_ARRAY_SIZE = 100;

        public ChanceDataRandomizer()
        {
        }

        /// <summary>
        /// Returns null for a null or empty list. Each entry gets (int)clamp(chance*100, 0, 100)
        /// slots, filled in list order until 100 slots are used. Chances that sum past 1 therefore
        /// leave later entries with fewer or no slots.
        /// </summary>
        public static IRandomizedData RandomizeData(List<IRandomizedData> list, bool couldRandomizeNothing = true, List<int> lockedIndexes = null)
        {
            int indexCount = 0;

            if(list == null || list.Count == 0)
            {
                return null;
            }

            // With couldRandomizeNothing set, all 100 slots start at -1 and any slot left unfilled
            // means no pick; lockedIndexes is not consulted in this branch. Example: chances 0.2
            // and 0.5 fill slots 0-19 with entry 0 and slots 20-69 with entry 1, and a draw that
            // lands in 70-99 hits -1.
            if(couldRandomizeNothing)
            {
                int[] itemsIndex = new int[MAX_RANDOM_ARRAY_SIZE];

                for(int i = 0; i < itemsIndex.Length; i++)
                {
                    itemsIndex[i] = -1;
                }

                for(int i = 0; i < list.Count; i++)
                {
                    // The int cast truncates, so a chance of 0.333 gives 33 slots.
                    var availability = (int) Mathf.Clamp((list[i].GetChance() * 100f), 0f, 100f);

                    for(int j = 0; j < availability; j++)
                    {
                        if(indexCount < MAX_RANDOM_ARRAY_SIZE)
                        {
                            itemsIndex[indexCount] = i;
                            indexCount += 1;
                        }
                    }
                }

                // The range passed is the whole array length rather than indexCount, which is what
                // leaves room for a null result.
                var value = GameState.RandomNumber(0, itemsIndex.Length);

                if(value >= 0 && itemsIndex[value] >= 0)
                {
                    return list[itemsIndex[value]];
                }
            }
            else
            {
                // Without the no-pick option, only filled slots exist, so every draw lands on an
                // entry. Indexes listed in lockedIndexes get no slots. Example: chances 0.2 and
                // 0.5 with index 0 locked leave 50 slots, all for entry 1.
                var allowedItemsIndex = new List<int>();

                for(int i = 0; i < list.Count; i++)
                {
                    if(lockedIndexes != null && lockedIndexes.Contains(i))
                    {
                        continue;
                    }

                    var availability = (int) Mathf.Clamp((list[i].GetChance() * 100f), 0f, 100f);

                    for(int j = 0; j < availability; j++)
                    {
                        if(indexCount < MAX_RANDOM_ARRAY_SIZE)
                        {
                            allowedItemsIndex.Add(i);
                            indexCount += 1;
                        }
                    }
                }

                if(allowedItemsIndex.Count > 0)
                {
                    var value = GameState.RandomNumber(0, allowedItemsIndex.Count);
                    
                    return list[allowedItemsIndex[value]];
                }
                else
                {
                    // When every entry is locked or has zero chance, the first entry is returned,
                    // even if it is locked.
                    return list[0];
                }
            }

            // Reached only from the no-pick branch, when the drawn slot holds -1 or the drawn
            // value is negative.
            return null;
        }
    }
}
