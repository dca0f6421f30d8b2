/*
 * Keeps per-diagnosis-room wave state in one ClientWaveData, shared through a lazily created
 * singleton. It passes the current server time, converted to int, to the time-based calls. Most
 * methods forward to ClientWaveData, and the timer queries return 0 for a room whose wave is not
 * opened. SaveToString and LoadFromString turn the wave table into a delimited string and back.
 * Loading also creates default entries for rooms the map has but the save lacks.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Text;
using Hospital;
using Random = UnityEngine.Random;
using UnityEngine;
using Debug = UnityEngine.Debug;
using SimpleUI;

public class ClientWaveSynchronizer
{
    /// <summary>
    /// Field count of each room entry written by SaveToString. Entries with any other count are
    /// skipped on load, so the two must change together.
    /// </summary>
    private const int WAVE_SAVE_PARAMETER_AMOUNT = 7;

    private ClientWaveData data = new ClientWaveData();

    private static ClientWaveSynchronizer instance;

    public ClientWaveSynchronizer()
    {
    }

    /// <summary>
    /// Created on first access; every caller using Instance shares the same wave table.
    /// </summary>
    public static ClientWaveSynchronizer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClientWaveSynchronizer();
            }

            return instance;
        }
    }

    public void OpenWave(DiagRoomType diagRoomType)
    {
        int time = Convert.ToInt32(ServerTime.getTime());
        data.SetNextWave(diagRoomType, time);
    }

    public void CloseWave(DiagRoomType diagRoomType)
    {
        data.CloseWave(diagRoomType);
    }

    public bool IsWaveOpened(DiagRoomType diagRoomType)
    {
        return data.IsWaveOpened(diagRoomType);
    }

    /// <summary>
    /// Returns 0 when the room's wave is not opened; otherwise returns the value ClientWaveData
    /// computes from the current server time.
    /// </summary>
    public int GetTimeTillWaveWillBeAvailable(DiagRoomType diagRoomType)
    {
        if (IsWaveOpened(diagRoomType))
        {
            return data.GetWaveTillNextWaveAvailable(Convert.ToInt32(ServerTime.getTime()), diagRoomType);
        }

        return 0;
    }

    public int GetTotalTimeTillWaveWillBeAvailable(DiagRoomType diagRoomType)
    {
        if (IsWaveOpened(diagRoomType))
        {
            return data.GetTotalWaveTillNextWaveAvailable(diagRoomType);
        }

        return 0;
    }

    public void SpeedUpNextWaveTime(DiagRoomType diagRoomType)
    {
        if (IsWaveOpened(diagRoomType))
        {
            data.SpeedUpNextWaveTime(diagRoomType);
        }
    }

    public int GetWaveNumber(DiagRoomType diagRoomType)
    {
        return data.GetWaveNumber(diagRoomType);
    }

    /// <summary>
    /// Number of waves this level.
    /// </summary>
    public int GetWaveNumberPerCurrentLevel(DiagRoomType diagRoomType)
    {
        return data.GetWaveNumberPerCurrentLevel(diagRoomType);
    }

    /// <summary>
    /// Reset number of waves this level. When player moves to the next level
    /// </summary>
    public void ResetAllWavesNumberPerCurrentLevel()
    {
        data.ResetAllWavesNumberPerCurrentLevel();
    }

    public void IncrementCurrentRewardStep(DiagRoomType diagRoomType)
    {
        data.IncrementCurrentRewardStep(diagRoomType);
    }

    /// <summary>
    /// Rerusn 3 for 3rd wave. 1 for first (starting wave) etc..
    /// </summary>
    public int GetCurrentRewardStep(DiagRoomType diagRoomType)
    {
        return data.GetCurrentRewardStep(diagRoomType);
    }

    public void SetCurrentWaveRewardAsCollected(DiagRoomType diagRoomType)
    {
        data.SetCurrentWaveRewardAsCollected(diagRoomType);
    }

    public List<DiagRoomType> GetAllAvailableWaves()
    {
        int time = Convert.ToInt32(ServerTime.getTime());
        return data.GetAllAvailableWaves(time);
    }

    public void UpdateWaveAvailableAd(DiagRoomType diagRoomType)
    {
        int time = Convert.ToInt32(ServerTime.getTime());
        data.UpdateWaveAwailableAdTimer(diagRoomType, time);
    }

    /// <summary>
    /// Writes one entry per room as seven '^'-separated fields: room name, number, timer, closed,
    /// per-level number, reward step and reward-collected counter. Entries are joined with '!' with
    /// no trailing separator. For example, number 3, timer 500, open, per-level 2, step 1,
    /// collected 0 becomes Name^3^500^False^2^1^0. With no waves the result is an empty string.
    /// </summary>
    public string SaveToString()
    {
        StringBuilder sb = new StringBuilder();

        if (data.waves != null && data.waves.Count > 0)
        {
            for (int i = 0; i < data.waves.Count; i++)
            {
                var wave = data.waves.ElementAt(i);
                sb.Append(wave.Key); // Diag enum type
                sb.Append("^"); // saving delimiter
                sb.Append(wave.Value.Number); // number
                sb.Append("^"); // saving delimiter
                sb.Append(wave.Value.Timer); // timer
                sb.Append("^"); // saving delimiter
                sb.Append(wave.Value.Closed); // closed
                sb.Append("^"); // saving delimiter
                sb.Append(wave.Value.NumberPerCurrentLevel); // specific wace num
                sb.Append("^"); // saving delimiter
                sb.Append(wave.Value.CurrentRewardStepCounter);
                sb.Append("^"); // saving delimiter
                sb.Append(wave.Value.RewardCollectedCounter);

                if (i < data.waves.Count - 1)
                {
                    sb.Append("!");
                }
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Replaces the whole wave table. The table is cleared first, so rooms absent from the string
    /// are rebuilt as defaults rather than kept. Entries with a wrong field count, or a room name
    /// not in DiagRoomType, are skipped. Malformed numbers or booleans make the Parse calls throw,
    /// and a room listed twice makes the dictionary Add throw.
    /// </summary>
    public void LoadFromString(string saveString, bool visitingMode)
    {
        data.waves.Clear();

        // Starts as every diagnosis room on the map. Rooms restored from the string are removed,
        // so only the missing ones get defaults.
        var rooms = HospitalAreasMapController.Map.drawerDatabase.GetAllDiagRooms();
        
        if (!string.IsNullOrEmpty(saveString))
        {
            string[] wavesPerRoom = saveString.Split('!');

            if (wavesPerRoom != null && wavesPerRoom.Length > 0)
            {
                for (int i = 0; i < wavesPerRoom.Length; i++)
                {
                    string stringWave = wavesPerRoom[i];
                    string[] dataPerWave = stringWave.Split('^');

                    if (dataPerWave != null && dataPerWave.Length == WAVE_SAVE_PARAMETER_AMOUNT)
                    {
                        // The room key is written as its enum name, so the check is made against
                        // names.
                        if (!Enum.IsDefined(typeof(DiagRoomType), dataPerWave[0]))
                        {
                            continue;
                        }

                        var diagRoomID =
                            (DiagRoomType) Enum.Parse(typeof(DiagRoomType), dataPerWave[0]);
                        int number = int.Parse(dataPerWave[1]);
                        int timer = int.Parse(dataPerWave[2]);
                        bool closed = bool.Parse(dataPerWave[3]);
                        int levelNumber = int.Parse(dataPerWave[4]);
                        int rewardStepCounter = int.Parse(dataPerWave[5]);
                        int rewardCollectionCounter = int.Parse(dataPerWave[6]);

                        data.waves.Add(diagRoomID,
                            new ClientWaveData.Wave(diagRoomID, number, levelNumber, timer, rewardStepCounter, rewardCollectionCounter, closed));

                        if (rooms.Contains(diagRoomID))
                        {
                            rooms.Remove(diagRoomID);
                        }
                    }
                }
            }
        }

        GenerateDefaultSave(rooms);
    }

    /// <summary>
    /// Adds an all-zero, not-closed wave for each listed room that has no entry yet; the
    /// ContainsKey check keeps an existing entry from being overwritten.
    /// </summary>
    private void GenerateDefaultSave(List<DiagRoomType> diagRooms)
    {
        if (diagRooms.Count > 0)
        {
            for (int i = 0; i < diagRooms.Count; i++)
            {
                if (!data.waves.ContainsKey(diagRooms[i]))
                {
                    data.waves.Add(diagRooms[i], new ClientWaveData.Wave(diagRooms[i], 0, 0, 0, 0, 0, false));
                }
            }
        }
    }
}
