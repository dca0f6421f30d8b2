/*
 * Shows or hides one list item for the production queue's expand button. Creating the view
 * activates the GameObject and passes the holder's data to a new ProductionExpandView along with
 * the attached ProductionExpandUI. Destroying the view deactivates the GameObject.
 */
namespace MyBeautyFactory
{
    public class ProductionExpandController : SmartUI.IItemViewHolder<ProductionExpandData, ProductionExpandUI>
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


        /// <summary>
        /// Logs an error and returns early when the GameObject or its ProductionExpandUI component
        /// is missing, so SetView is reached only with a non-null UI.
        /// </summary>
        protected virtual void SetCardData(ProductionExpandData expandData)
        {
            if (gameObject == null)
            {
                UnityEngine.Debug.LogError("controller is null");
                return;
            }

            var ui = gameObject.GetComponent<ProductionExpandUI>();

            if (ui == null)
            {
                UnityEngine.Debug.LogError("ui is null");
                return;
            }

            ProductionExpandView view = new ProductionExpandView();
            view.SetView(expandData, ui);
        }
    }
}
