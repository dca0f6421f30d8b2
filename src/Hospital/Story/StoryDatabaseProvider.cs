/*
 * Runs the two story database use cases and broadcasts any database they produce through the
 * static OnStoryDatabaseUpdate event. Because the event is static, subscribers hear results from
 * every instance. The hasChanged flag from the use cases is not passed on to subscribers.
 */
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace Hospital.Story
{
    public class StoryDatabaseProvider
    {
        //ALL EVENTS
        public delegate void OnDatabaseGet(StoryDataModel.StoryData data);

        //LOCAL VARIABLES
        private GetStoryDatabaseUseCase getStoryDatabaseUseCase = new GetStoryDatabaseUseCase();
        private GetLanguageUpdateForStoryDatabaseUseCase updateStoryDatabaseLanguageUseCase = new GetLanguageUpdateForStoryDatabaseUseCase();

        //ALL TIME EVENTS
        public static event OnDatabaseGet OnStoryDatabaseUpdate;

        #region _PUBLIC_API_

        /// <summary>
        /// Errors are only logged, so subscribers hear nothing when loading fails. On success the
        /// event fires even when hasChanged is false, meaning cached data is broadcast too.
        /// </summary>
        public void SynchronizeStoryDatabase()
        {
            getStoryDatabaseUseCase.Execute(
                (data, hasChanged) =>
                {
                    if (OnStoryDatabaseUpdate != null)
                    {
                        OnStoryDatabaseUpdate(data);
                    }
                }, ex =>
                {
                    Debug.LogError(ex.Message);
                }
            );
        }

        /// <summary>
        /// The event fires before onSuccess, so subscribers already hold the new-language data when
        /// the caller's callback runs. The exception itself is dropped because onFailure takes no
        /// arguments.
        /// </summary>
        public void UpdateStoryDatabaseLanguage(string languageCode, UnityAction onSuccess, UnityAction onFailure)
        {
            updateStoryDatabaseLanguageUseCase.Execute(
                languageCode,
                (data, hasChanged) =>
                {
                    if (OnStoryDatabaseUpdate != null)
                    {
                        OnStoryDatabaseUpdate(data);
                    }

                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                }, ex =>
                {
                    if (onFailure != null)
                    {
                        onFailure();
                    }
                }
            );
        }

        #endregion
    }
}
