/*
 * Holds the fake-patient queue settings in a static field that FakePatientSpawner reads.
 * Initialize parses the queue size and the unlock level from a key-value dictionary. On any
 * failure it logs the error and leaves the field unchanged, so a null field keeps the spawner's
 * fallback values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FakePatientSpawnerConfig
{
    private const string FAKE_PATIENT_QUEUE_SIZE = "fakePatientQueueSize";
    private const string FAKE_PATIENT_QUEUE_UNLOCK_LEVEL = "fakePatientQueueUnlockLevel";

    /// <summary>
    /// The field stays null until Initialize succeeds.
    /// </summary>
    public static FakePatientConfigValueData FakePatientConfigValues = null;

    public class FakePatientConfigValueData
    {
        public int fakePatientQueueSize { get; private set; }
        public int fakePatientQueueUnlockLevel { get; private set; }

        public FakePatientConfigValueData(int fakePatientQueueSize, int fakePatientQueueUnlockLevel)
        {
            this.fakePatientQueueSize = fakePatientQueueSize;
            this.fakePatientQueueUnlockLevel = fakePatientQueueUnlockLevel;
        }

        /// <summary>
        /// Each key must be present, or KeyNotFoundException is thrown. Convert.ToInt32 accepts
        /// boxed numbers or numeric strings, so a queue size of "3" gives 3.
        /// </summary>
        public static FakePatientConfigValueData Parse(Dictionary<string, object> parameters)
        {
            int queueSize = Convert.ToInt32(parameters[FAKE_PATIENT_QUEUE_SIZE]);
            int unlockLevel = Convert.ToInt32(parameters[FAKE_PATIENT_QUEUE_UNLOCK_LEVEL]);
            return new FakePatientConfigValueData(queueSize, unlockLevel);
        }
    }

    public static void Initialize(Dictionary<string, object> parameters)
    {
        try
        {
            FakePatientConfigValues = FakePatientConfigValueData.Parse(parameters);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }
}
