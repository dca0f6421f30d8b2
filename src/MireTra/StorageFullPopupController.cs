/*
 * Holds the storage-full popup view. On create it activates its object and draws the held data by
 * handing it and the popup UI to the data's view strategy; on destroy it only deactivates. A
 * missing UI or strategy logs an error and leaves the popup undrawn.
 */
namespace MireTra
{
    public class StorageFullPopupController : global::SmartUI.IItemViewHolder<StorageFullPopupData, StorageFullPopupUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(StorageFullPopupData storageFullPopupData)
        {
            var ui = GetPopupUI();
            if (ui == null)
            {
                UnityEngine.Debug.LogError("ui is null");
                return;
            }

            if (storageFullPopupData.viewStrategy != null)
            {
                storageFullPopupData.viewStrategy.SetView(storageFullPopupData, ui);
            }
            else
            {
                UnityEngine.Debug.LogError("View strategy not found");
            }
        }
    }
}
