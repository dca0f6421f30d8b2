/*
 * Holds the saved wave state for each diagnostic room: a wave counter, a count within the current
 * level, a start timer, a closed flag and reward-step counters. Missing rooms read as zero or
 * closed; SetNextWave and IncrementCurrentRewardStep add a room on first use. GetAllAvailableWaves
 * finds open waves whose interval, taken from AlgorithmHolder, has passed, and it and
 * UpdateWaveAwailableAdTimer push elapsed times to NotificationCenter. Tutorial rules at level 3
 * can hold back the hairdresser and massage waves.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Hospital;

[Serializable]
public class ClientWaveData
{
    public Dictionary<DiagRoomType, Wave> waves;

    public ClientWaveData()
    {
        waves = new Dictionary<DiagRoomType, Wave>();
    }

    /// <summary>
    /// A new room starts open with wave number 0 and its timer at currentTime. For a known room,
    /// Wave.SetNextWave only acts when the wave is closed, so calling this on an open wave leaves
    /// it unchanged.
    /// </summary>
    public void SetNextWave(DiagRoomType diagRoomType, int currentTime)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            waves[diagRoomType].SetNextWave(currentTime);
        }
        else
        {
            waves.Add(diagRoomType, new Wave(diagRoomType, 0, 0, currentTime, 0, 0, false));
        }
    }

    public void CloseWave(DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            waves[diagRoomType].CloseWave();
        }
    }

    public int GetWaveNumber(DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            return waves[diagRoomType].Number;
        }
        else
        {
            return 0;
        }
    }

    public int GetWaveNumberPerCurrentLevel(DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            return waves[diagRoomType].NumberPerCurrentLevel;
        }
        else
        {
            return 0;
        }
    }

    public void IncrementCurrentRewardStep(DiagRoomType diagRoomType)
    {
        if (!waves.ContainsKey(diagRoomType))
        {
            // A room first seen through a reward step is added closed, with its timer at server
            // time, so it counts steps without spawning; a later SetNextWave opens it as wave 1.
            waves.Add(diagRoomType, new Wave(diagRoomType, 0, 0, Convert.ToInt32(ServerTime.getTime()), 0, 0, true));
        }

        waves[diagRoomType].IncrementCurrentRewardStep();
    }

    public int GetCurrentRewardStep(DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            return waves[diagRoomType].CurrentRewardStepCounter;
        }
        else
        {
            return 0;
        }
    }

    public void SetCurrentWaveRewardAsCollected(DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            waves[diagRoomType].SetCurrentWaveRewardAsCollected();
        }
    }

    public bool IsWaveOpened(DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            return !waves[diagRoomType].Closed;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Remaining seconds are the interval minus time since the timer, clamped at 0. With interval
    /// 300, timer 1000 and currentTime 1100, this gives 200; at currentTime 1400 it gives 0.
    /// </summary>
    public int GetWaveTillNextWaveAvailable(int currentTime, DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            int clientWaveInterval = AlgorithmHolder.GetClientWaveInterval(diagRoomType, waves[diagRoomType].Number);
            int tillNextWaveAvailable = clientWaveInterval - (currentTime - waves[diagRoomType].Timer);
            return tillNextWaveAvailable > 0 ? tillNextWaveAvailable : 0;
        }

        return 0;
    }

    /// <summary>
    /// The full interval for the room's current wave number, clamped at 0; unknown rooms give 0.
    /// </summary>
    public int GetTotalWaveTillNextWaveAvailable(DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            int clientWaveInterval = AlgorithmHolder.GetClientWaveInterval(diagRoomType, waves[diagRoomType].Number);
            return clientWaveInterval > 0 ? clientWaveInterval : 0;
        }

        return 0;
    }

    public void SpeedUpNextWaveTime(DiagRoomType diagRoomType)
    {
        if (waves.ContainsKey(diagRoomType))
        {
            waves[diagRoomType].ResetTime();
        }
    }

    /// <summary>
    /// The wave config is filled from the default fallback when it is missing. If a config is
    /// present, only rooms that have increment data for the current level are reset; if none can be
    /// loaded, every room is reset.
    /// </summary>
    public void ResetAllWavesNumberPerCurrentLevel()
    {
        if (waves != null && waves.Count > 0)
        {
            for (int i = 0; i < waves.Count; i++)
            {
                if (ClientWavesConfig.clientWavesConfigValues == null)
                {
                    ClientWavesConfig.Initialize(ResourcesHolder.Get().algorithmHolderDatabase.GetDefaultClientWaveConfigFallback());
                }

                if (ClientWavesConfig.clientWavesConfigValues != null)
                {
                    bool hasSetIncrementData = ClientWavesConfig.clientWavesConfigValues.HasSetIncrementDataForCurrentLevel(waves.ElementAt(i).Key, GameState.Get(false).actualLevel);
                    if (hasSetIncrementData)
                    {
                        waves.ElementAt(i).Value.ResetNumberPerCurrentLevel();
                    }
                } else
                {
                    waves.ElementAt(i).Value.ResetNumberPerCurrentLevel();
                }
            }
        }
    }

    /// <summary>
    /// Returns null, not an empty list, when no room is known. Only open waves of existing rooms
    /// not held by the tutorial are considered, and a wave is due only when elapsed time is
    /// strictly greater than the interval. The timer notification goes out for every such wave, due
    /// or not.
    /// </summary>
    public List<DiagRoomType> GetAllAvailableWaves(int currentTime)
    {
        List<DiagRoomType> roomTypes = new List<DiagRoomType>();
        if (waves != null && waves.Count > 0)
        {
            foreach (var wave in waves)
            {
                if (!wave.Value.Closed && HospitalDataHolder.Instance.IsDiagRoomExist(wave.Key) && !IsBlockedByTutorial(wave.Key, wave.Value.NumberPerCurrentLevel))
                {
                    int clientWaveInterval = AlgorithmHolder.GetClientWaveInterval(wave.Key, wave.Value.Number);
                    if (currentTime - wave.Value.Timer > clientWaveInterval)
                    {
                        roomTypes.Add(wave.Key);
                    }

                    NotificationCenter.Instance.NextWaveTimer.Invoke(new NextWaveEventArgs(wave.Key, currentTime - wave.Value.Timer, clientWaveInterval));
                }
            }

            return roomTypes;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Sends the same timer notification as GetAllAvailableWaves for one room, without returning or
    /// changing anything.
    /// </summary>
    public void UpdateWaveAwailableAdTimer(DiagRoomType diagRoomType, int currentTime)
    {
        if (waves != null && waves.Count > 0 && waves.ContainsKey(diagRoomType))
        {
            Wave wave = waves[diagRoomType];
            if (!wave.Closed && HospitalDataHolder.Instance.IsDiagRoomExist(wave.RoomType) && !IsBlockedByTutorial(wave.RoomType, wave.NumberPerCurrentLevel))
            {
                int clientWaveInterval = AlgorithmHolder.GetClientWaveInterval(wave.RoomType, wave.Number);
                NotificationCenter.Instance.NextWaveTimer.Invoke(new NextWaveEventArgs(wave.RoomType, currentTime - wave.Timer, clientWaveInterval));
            }
        }
    }

    /// <summary>
    /// Only applies at level 3 while the tutorial is enabled; at any other level nothing is
    /// blocked.
    /// </summary>
    public bool IsBlockedByTutorial(DiagRoomType diagRoomType, int currentLevelWaveNumber)
    {
        if (GameState.Get(false).actualLevel == 3 && TutorialValues_MBF.IsTutorialEnabled())
        {
            if (currentLevelWaveNumber > 0 || !TutorialConditions_MBF.IsFulfilled(new HasJoshChapterStartedTutorialCondition())) //// do not apply level wave restriction if chapter has started
            {
                if ((diagRoomType == DiagRoomType.Hairdresser && !TutorialConditions_MBF.IsFulfilled(new HasClientAddToQueueInHairdresser())) ||
                    (diagRoomType == DiagRoomType.Massage && !TutorialConditions_MBF.IsFulfilled(new HasClientAddToQueueInMassage())))//// for hairdresser and massage, unlock always happen in a second wave, while tutorial client queue is at 0 
                {
                    return true;
                }
            }
        }

        return false;
    }

    public class Wave
    {
        /// <summary>
        /// True means the wave has spawned or has not started; GetAllAvailableWaves skips closed
        /// waves.
        /// </summary>
        public bool Closed;

        public Wave(DiagRoomType diagRoomType, int number, int numberPerCurrentLevel, int timer, int currentRewardStepCounter, int rewardCollectedCounter, bool closed)
        {
            this.Number = number;
            this.NumberPerCurrentLevel = numberPerCurrentLevel;
            this.Timer = timer;
            this.Closed = closed;
            this.CurrentRewardStepCounter = currentRewardStepCounter;
            this.RewardCollectedCounter = rewardCollectedCounter;
            this.RoomType = diagRoomType;
        }

        public int Number { get; private set; }

        public int NumberPerCurrentLevel { get; private set; }

        public int Timer { get; private set; }

        public int CurrentRewardStepCounter { get; private set; }

        public int RewardCollectedCounter { get; private set; }

        public DiagRoomType RoomType { get; private set; }

        /// <summary>
        /// Only a closed wave advances. Number always goes up, but NumberPerCurrentLevel skips
        /// tutorial waves, except for the hairdresser at level 3, which always counts. The timer
        /// restarts at the given time and the wave reopens.
        /// </summary>
        public void SetNextWave(int time)
        {
            if (Closed)
            {
                Number++;
                if (!TutorialController_MBF.Instance.Database.isTutorialWave(RoomType, Number) || 
                    (RoomType == DiagRoomType.Hairdresser && GameState.Get(false).actualLevel == 3))
                {
                    NumberPerCurrentLevel++;
                }

                Timer = time;
                Closed = false;
            }
        }

        public void CloseWave()
        {
            Closed = true;
        }

        public void ResetNumberPerCurrentLevel()
        {
            NumberPerCurrentLevel = 0;
        }

        public void IncrementCurrentRewardStep()
        {
            CurrentRewardStepCounter++;
        }

        /// <summary>
        /// Starts reward progress over at 0 and counts one more collected reward.
        /// </summary>
        public void SetCurrentWaveRewardAsCollected()
        {
            CurrentRewardStepCounter = 0;
            RewardCollectedCounter++;
        }

        /// <summary>
        /// With the timer at 0, the elapsed time equals currentTime itself, so the wave counts as
        /// due once currentTime is greater than the interval.
        /// </summary>
        public void ResetTime()
        {
            Timer = 0;
        }
    }
}
