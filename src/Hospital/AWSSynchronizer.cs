/*
 * Runs queued delegates on one background thread. Any thread can add a task under a lock and then
 * signal an AutoResetEvent. The worker wakes, copies and clears the whole queue, and runs each
 * task in order, logging any exception and carrying on. Start launches the worker and calls
 * SaveDynamoConnector.Instance.LoadGame, or, with useAWS off, schedules a default local save to
 * load instead.
 */
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;
using Amazon;


namespace Hospital {
    /// <summary>
    /// Runs queued AWS tasks on a dedicated background thread
    /// </summary>
    public class AWSSynchronizer : MonoBehaviour {
        Thread awsThread;
        /// <summary>
        /// Marked volatile so the worker sees the value OnDestroy sets on another thread; the loop
        /// checks it only after each wake-up.
        /// </summary>
        volatile bool stopAWSThread;
        public bool useAWS = true;
        public bool UsingAWS {
            get {
                return useAWS;
            }
        }

        public delegate void AWSTask();

        LinkedList<AWSTask> awsThreadTasks = new LinkedList<AWSTask>();
        AutoResetEvent synchronizer = new AutoResetEvent(false);
        void AWSThread() {
            while (!stopAWSThread) {
                // Wait for a signal from another thread.
                synchronizer.WaitOne();
                AWSTask[] tasks;
                lock (awsThreadTasks) {
                    // Taking a snapshot and clearing it under the lock lets producers keep adding
                    // while this batch runs, and items added meanwhile wait for the next wake.
                    // Several Set calls before a wait merge into one signal, but no item is lost
                    // because the whole queue is drained.
                    tasks = awsThreadTasks.ToArray();
                    awsThreadTasks.Clear();
                }
                foreach(var task in tasks) {
                    try {
                        task();
                        // Logged only after the task returns, so a task that throws shows up only
                        // through LogException.
                        Debug.Log("INVOKE TASK: " + task.Method.Name);
                    }
                    catch (System.Exception e) {
                        Debug.LogException(e);
                    }
                }
            }
        }

        public void AddTaskToQueue(AWSTask task) {
            lock (awsThreadTasks) {
                awsThreadTasks.AddLast(task);
            }
            synchronizer.Set();
        }

        /// <summary>
        /// Puts the task ahead of items not yet taken, but it cannot get ahead of a batch the
        /// worker has already copied.
        /// </summary>
        public void AddFirstTaskToQueue(AWSTask task) {
            lock (awsThreadTasks) {
                awsThreadTasks.AddFirst(task);
            }
            synchronizer.Set();
        }
        void Start() {
            if (useAWS) {
                awsThread = new Thread(AWSThread);
                awsThread.IsBackground = true;
                awsThread.Start();
                // Set before LoadGame so the requests LoadGame starts use UnityWebRequest.
                AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;
                SaveDynamoConnector.Instance.LoadGame();
            }
            else {
                Invoke("StartLocalGame",0.01f);
            }
        }

        void StartLocalGame() {
            Debug.Log("Initializing local game");
            HospitalAreasMapController.Map.ReloadGame(SaveLoadController.GenerateDefaultSave());
        }

        void OnDestroy() {
            // Setting the flag before signalling lets the woken worker run any pending batch once
            // more and then leave its loop.
            stopAWSThread = true;
            synchronizer.Set();
        }

        /// <summary>
        /// Drops only items not yet copied by the worker; a batch that is running still finishes.
        /// </summary>
        public void ClearTasks() {
            lock (awsThreadTasks) {
                awsThreadTasks.Clear();
            }
        }

        #region Singleton
        static AWSSynchronizer instance;
        void Awake() {
            // A second instance only logs a warning and is not registered; the first one stays as
            // Instance.
            if (instance != null && instance != this) {
                Debug.LogWarning("Multiple instances of awssynchronizer were found!");
            }
            else {
                instance = this;
            }
        }

        public static AWSSynchronizer Instance {
            get {
                // Returns null, with a warning, until some instance has run Awake.
                if (instance == null) {
                    Debug.LogWarning("No instance of awssynchornizer was found on scene!");
                }
                return instance;
            }
        }
        #endregion
    }
}
