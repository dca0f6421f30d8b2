// Stand-in for DeltaDNA.DDNA (DeltaDNA SDK): no servers; events go to the log and a list, engagements answer a frame later with no parameters, or with the answer set for the decision point, and the request's parameters under eventParams.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace DeltaDNA
{
    public class DDNA : Singleton<DDNA>
    {
        private const string UserIdKey = "DDSDK_USER_ID";

        private static readonly List<RecordedEvent> recordedEvents = new List<RecordedEvent>();

        private static readonly ReadOnlyCollection<RecordedEvent> recordedEventsView = recordedEvents.AsReadOnly();

        private static readonly Dictionary<string, Dictionary<string, object>> engageAnswers = new Dictionary<string, Dictionary<string, object>>();

        private readonly Queue<Action> pendingAnswers = new Queue<Action>();

        private readonly Settings settings = new Settings();

        private readonly IosNotifications iosNotifications = new IosNotifications();

        private readonly AndroidNotifications androidNotifications = new AndroidNotifications();

        private int eventsSinceUpload;

        /// <summary>Every event recorded in this process, oldest first, with its parameters as they were when recorded.</summary>
        public static IReadOnlyList<RecordedEvent> RecordedEvents
        {
            get { return recordedEventsView; }
        }

        public bool HasStarted { get; private set; }

        public string UserID { get; private set; }

        public string ClientVersion { get; set; }

        public string HashSecret { get; set; }

        public Settings Settings
        {
            get { return settings; }
        }

        public IosNotifications IosNotifications
        {
            get { return iosNotifications; }
        }

        public AndroidNotifications AndroidNotifications
        {
            get { return androidNotifications; }
        }

        /// <summary>Sets the engage server's answer for a decision point (its "parameters", "image"...); null answers with no parameters again.</summary>
        public static void AnswerEngagement(string decisionPoint, Dictionary<string, object> response)
        {
            if (response == null)
            {
                engageAnswers.Remove(decisionPoint);
            }
            else
            {
                engageAnswers[decisionPoint] = response;
            }
        }

        public void SetLoggingLevel(Logger.Level level)
        {
            Logger.SetLogLevel(level);
        }

        public void StartSDK(string envKey, string collectURL, string engageURL)
        {
            StartSDK(envKey, collectURL, engageURL, null);
        }

        /// <summary>Without a user id the one kept from an earlier run is used, or a new one is made and kept.</summary>
        public void StartSDK(string envKey, string collectURL, string engageURL, string userID)
        {
            if (string.IsNullOrEmpty(userID))
            {
                userID = PlayerPrefs.HasKey(UserIdKey) ? PlayerPrefs.GetString(UserIdKey) : null;
                if (string.IsNullOrEmpty(userID))
                {
                    userID = Guid.NewGuid().ToString();
                }
            }
            PlayerPrefs.SetString(UserIdKey, userID);
            UserID = userID;
            HasStarted = true;
            Logger.LogInfo("SDK started: environment " + envKey + ", user " + userID + ", client version " + ClientVersion
                + "; collect (" + collectURL + ") and engage (" + engageURL + ") are not contacted, events stay on this machine");
        }

        public void RecordEvent<T>(T gameEvent) where T : GameEvent<T>
        {
            if (gameEvent == null)
            {
                throw new ArgumentNullException("gameEvent");
            }
            RecordedEvent recorded = new RecordedEvent(gameEvent.Name, EventParams.Copy(gameEvent.Parameters));
            recordedEvents.Add(recorded);
            eventsSinceUpload++;
            Logger.LogInfo("Event " + recorded.Name + " " + EventParams.ToJson(recorded.Parameters));
        }

        public void Upload()
        {
            Logger.LogDebug("Upload: " + eventsSinceUpload + " event(s) recorded since the last upload; there is no collect server, they stay on this machine");
            eventsSinceUpload = 0;
        }

        /// <summary>Answers on the next frame: with no parameters once the SDK has started, with an error before.</summary>
        public void RequestEngagement(Engagement engagement, Action<Engagement> onCompleted, Action<Exception> onError)
        {
            if (engagement == null)
            {
                throw new ArgumentNullException("engagement");
            }
            if (!HasStarted)
            {
                Logger.LogWarning("Engagement " + engagement.DecisionPoint + " requested before StartSDK");
                pendingAnswers.Enqueue(delegate
                {
                    if (onError != null)
                    {
                        onError(new Exception("The SDK has not been started; engagement " + engagement.DecisionPoint + " was not requested"));
                    }
                });
                return;
            }
            Dictionary<string, object> answer;
            engageAnswers.TryGetValue(engagement.DecisionPoint, out answer);
            Logger.LogDebug("Engagement " + engagement.DecisionPoint + " " + EventParams.ToJson(engagement.Parameters) + ": no engage server, answered with " + (answer == null ? "no parameters" : "the answer set for it"));
            pendingAnswers.Enqueue(delegate
            {
                Dictionary<string, object> response = answer == null ? new Dictionary<string, object>() : EventParams.Copy(answer);
                // The engage server hands the request's own parameters back with its answer.
                response["eventParams"] = EventParams.Copy(engagement.Parameters);
                engagement.SetResponse(response);
                if (onCompleted != null)
                {
                    onCompleted(engagement);
                }
            });
        }

        private void Update()
        {
            // Answers queued by a callback run in this loop wait for the next frame.
            int count = pendingAnswers.Count;
            for (int i = 0; i < count && pendingAnswers.Count > 0; i++)
            {
                pendingAnswers.Dequeue()();
            }
        }
    }
}
