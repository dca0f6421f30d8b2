/*
 * Asks GetDynamicQuestsUseCase for one chapter's quests and rebroadcasts the result through a
 * static event, together with the chapter ID; failures are only logged.
 */
using MyBeautyFactory;

namespace Hospital
{
	/// <summary>
	/// Provider for dynamic quests => raises an event
	/// when quests for a chapter are received.
	/// </summary>
    public class DynamicQuestProvider
    {
        /// <summary>
        /// Being static, this event reaches every subscriber, whichever provider instance made the
        /// request.
        /// </summary>
        public static event OnDatabaseGet OnDynamicQuestGet;
        public delegate void OnDatabaseGet(DynamicQuestsDataModel.QuestData data, int chapterID);

        private GetDynamicQuestsUseCase getDynamicQuestsUseCase = new GetDynamicQuestsUseCase();

		public DynamicQuestProvider()
		{
		}

		public void GetDynamicQuests(int chapterID)
		{                                                 
            getDynamicQuestsUseCase.Execute(chapterID, 
                (data) =>
                {
                    if (OnDynamicQuestGet != null)
                    {
                        OnDynamicQuestGet(data, chapterID);
                    }
                },
                (ex) =>
                {
                    // Subscribers are not told about a failure.
                    UnityEngine.Debug.LogError(ex.Message);
                });
        }
	}
}
