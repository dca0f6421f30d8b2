/*
 * Builds the enhancement shelf for one beauty pack: one draggable offer per required enhancement.
 * Dragging an offer downward spawns a miniature, provided no tool is active, not every slot is
 * checked, the enhancement isn't already placed and stock suffices. The miniature's onEnd runs
 * when the miniature ends over the target panel. That drop marks the enhancement placed, calls
 * GetCure with its amount, rebuilds the shelf and checks the matching selected-product views. Once
 * every view is checked, the shelf on the client card closes. dragStartYPosition links each
 * offer's begin-drag action to the later drag checks.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using System.Collections.Generic;
using Hospital;
using SimpleUI;
using MireTra;

namespace MyBeautyFactory
{
    public class EnhancedTreatmentShelfInitializer : UIInitializer
    {
        [SerializeField] private EnhancedTreatmentShelfController shelfController;
        [SerializeField] private GameObject miniaturePrefab;
        [SerializeField] private RectTransform rectTransform;
        /// <summary>
        /// Holds a single value shared by all offers; it is written at drag start and read by
        /// DoDragLogic.
        /// </summary>
        private float dragStartYPosition;
        /// <summary>
        /// Looked up on the first InitializeUI call and reused on later calls.
        /// </summary>
        private ClientCardV3Initializer clientCardInit;

        /// <summary>
        /// Also runs after every successful drop, through RefreshSelectedShelfView, so HoverOpened
        /// is posted on each rebuild.
        /// </summary>
        public void InitializeUI(EnhancedTreatmentShelfUI shelfUI, HospitalCharacterInfo info, BeautyPackElement beautyPackElement)
        {
            SetData(shelfUI, info, beautyPackElement);

            NotificationCenter.Instance.HoverOpened.Invoke(new HoverNotificationEventArgs(HoverType.Enhanced));

            if (clientCardInit == null)
            {
                clientCardInit = UIManager.onGetPanelReference.Invoke(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();

            }
        }

        public override void Exit()
        {
            shelfController.OnViewDestroy();
        }

        /// <summary>
        /// Builds one offer per entry in requiredEnhancements, in list order. An empty list gives
        /// an empty offer array and an empty shelf.
        /// </summary>
        private void SetData(EnhancedTreatmentShelfUI shelfUI, HospitalCharacterInfo info, BeautyPackElement beautyPackElement)
        {
            List<EnhancedShelfOfferData> offerDatas = new List<EnhancedShelfOfferData>();

            for (int i = 0; i < beautyPackElement.requiredEnhancements.Count; i++)
            {
                // _med is declared inside the loop, so each lambda below captures its own medicine
                // rather than a shared variable.
                MedicineDatabaseEntry _med = beautyPackElement.requiredEnhancements[i].Med;

                var offerData = new EnhancedShelfOfferData();
                offerData.viewStrategy = new EnhancedShelfOfferViewStrategy();
                offerData.onDrag = () => DoDragLogic(shelfUI, _med, info, beautyPackElement);
                offerData.sprite = _med.image;
                // The amount is read once here. Later stock changes reach the offer and its
                // tooltip only when SetData runs again.
                offerData.currentAmount = GameState.Get().GetCureCount(_med.GetMedicineRef());
                offerData.toolTipData = new ToolTipData(UIManager.onGetPanelReference.Invoke(UiPanel.MainCanvas).GetComponent<Transform>().localScale);
                offerData.toolTipData.toolTipType = ToolTipType.MedicineDescription;
                offerData.toolTipData.MedicineSourceKey = ResourcesHolder.Get().GetMedicineInfos(_med.GetMedicineRef()).Name;
                offerData.toolTipData.ToolTipTitleKey = ResourcesHolder.Get().GetMedicineInfos(_med.GetMedicineRef()).Name;
                // The production time is cast to int before formatting, so any fractional part is
                // dropped.
                offerData.toolTipData.ItemProductionTimeText = TimeHelper.GetFormattedTime((int)ResourcesHolder.Get().GetMedicineInfos(_med.GetMedicineRef()).ProductionTime);
                offerData.toolTipData.ItemAmountInStorage = GameState.Get().GetCureCount(_med.GetMedicineRef());
                // The closure captures this iteration's offerData, so each offer shows its own
                // tooltip.
                offerData.onPointerDown = () =>
                {
                    ToolTipController.Instance.ShowToolTip(offerData.toolTipData);
                    NotificationCenter.Instance.DraggableEnhancementShowed.Invoke(new BaseNotificationEventArgs());
                };
                offerData.onPointerUp = () =>
                {
                    ToolTipController.Instance.HideToolTip();
                    NotificationCenter.Instance.DraggableEnhancementClosed.Invoke(new BaseNotificationEventArgs());
                };
                offerData.onBeginDrag = () =>
                {
                    ToolTipController.Instance.HideToolTip();
                    // The start height is stored so DoDragLogic can tell a downward drag from a
                    // sideways scroll.
                    dragStartYPosition = Input.mousePosition.y;
                };

                offerData.Medicine = _med;
                offerDatas.Add(offerData);
            }

            EnhancedTreatmentShelfData enhancedShelfData = new EnhancedTreatmentShelfData
            {
                viewStrategy = new EnhancedTreatmentShelfViewStrategy(),
                enhancedShelfOfferDatas = offerDatas.ToArray()
            };

            shelfController.Initialize(enhancedShelfData);
        }

        /// <summary>
        /// Runs on every drag event and stops at the first failing check. Once a miniature is
        /// spawned, its Initialize sets the active tool, so later drag events stop at the first
        /// check.
        /// </summary>
        private void DoDragLogic(EnhancedTreatmentShelfUI shelfUI, MedicineDatabaseEntry _med, HospitalCharacterInfo info, BeautyPackElement beautyPackElement)
        {
            //disable drag when other active tool exists
            if (UIController.get.ActiveTool != null)
            {
                return;
            }

            // The drag must go downward by more than 50 canvas-scaled units; at scale 2 that means
            // 100 pixels, so shorter or upward moves still scroll the shelf.
            if (Input.mousePosition.y - dragStartYPosition > UIManager.onGetPanelReference.Invoke(UiPanel.MainCanvas).transform.localScale.y * -50)
            {
                return;
            }

            // Reads the initializer component on the shelf UI's object and asks it about the shelf
            // UI's selected-product manager.
            if (shelfUI.GetComponent<EnhancedTreatmentShelfInitializer>().IsAllEnhancementIsAddedToShelf(shelfUI.GetEnhancedShelfSelectedProductManager()))
            {
                return;
            }

            // Find matches the medicine by equality. If nothing matches, the result is null and
            // the already-placed check is skipped.
            BeautyPackElementRequiredCure enhancment = beautyPackElement.requiredEnhancements.Find(x => x.Med == _med);

            if (enhancment != null && enhancment.IsEnhancementAddToShelf)
            {
                return;
            }

            // On a shortage of this medicine, HaveEnoughResources opens a popup and returns false,
            // so no miniature is spawned.
            if (!HaveEnoughResources(shelfUI, _med, info, beautyPackElement))
            {
                return;
            }
            NotificationCenter.Instance.DraggableEnhancementShowed.Invoke(new BaseNotificationEventArgs());
            // The miniature starts at the pointer and is reparented beside this object, keeping
            // its world position. SetAsLastSibling draws it above those siblings, and its scale is
            // reset to one.
            GameObject targetMedicineGO = Instantiate(miniaturePrefab);
            targetMedicineGO.GetComponent<Image>().sprite = _med.image;
            Transform transform = targetMedicineGO.transform;
            transform.position = Input.mousePosition;
            transform.SetParent(this.transform.parent);
            transform.SetAsLastSibling();
            transform.localScale = Vector3.one;
            // The serialized rectTransform is the drop target. A drop over it runs
            // RefreshSelectedShelfView, while a release elsewhere only posts the closed
            // notification.
            targetMedicineGO.GetComponent<EnhancedOfferDragableMiniature>().Initialize(rectTransform, () => RefreshSelectedShelfView(shelfUI, _med, info, beautyPackElement), null, () => NotificationCenter.Instance.DraggableEnhancementClosed.Invoke(new BaseNotificationEventArgs()), null, null);
        }

        /// <summary>
        /// Tears the shelf down, records the placement and calls GetCure for this medicine. It then
        /// rebuilds the shelf, so the offers reread their stored counts, and updates the
        /// checkmarks.
        /// </summary>
        private void RefreshSelectedShelfView(EnhancedTreatmentShelfUI shelfUI, MedicineDatabaseEntry _med, HospitalCharacterInfo info, BeautyPackElement beautyPackElement)
        {
            Exit();
            //Get the enhancement and reduce amount
            BeautyPackElementRequiredCure enchancement = beautyPackElement.requiredEnhancements.Find(x => x.Med == _med);
            if (enchancement != null)
            {
                // Setting this flag makes later drags of the same medicine stop early in
                // DoDragLogic, and HowManyResourcesIsNeededForTreatment skips it.
                enchancement.IsEnhancementAddToShelf = true;
                GameState.Get().GetCure(_med.GetMedicineRef(),enchancement.Amount, EconomySource.Treatment);
            }

            InitializeUI(shelfUI, info, beautyPackElement);

            var productManager = shelfUI.GetEnhancedShelfSelectedProductManager();

            for (int i = 0; i < productManager.GetViewSize(); i++)
            {
                var it = productManager.GetView(i);
                if ( it.data.Medicine == _med)
                {
                    it.data.isCheckMarkOn = true;
                    // Reads the amount from requiredEnhancements at the view's index i. The
                    // selected-product views must therefore be in the same order as
                    // requiredEnhancements, and there must be no more views than entries.
                    it.data.currentAmount = GameState.Get().GetCureCount(beautyPackElement.requiredEnhancements[i].Med.GetMedicineRef());
                    it.data.viewStrategy.SetView(it.data, it.GetPopup());
                }
            }

            if (IsAllEnhancementIsAddedToShelf(productManager))
            {
                //If all enhancements are in shelf - close the shelf
                var cardUi = UIManager.onGetPanelReference.Invoke(UiPanel.ClientCardNew).GetComponent<ClientCardV3Controller>();
                var clientCardUI = cardUi.GetPopup().GetTreatmentInfoPanel().GetPopup();
                var shelfInit = cardUi.GetPopup().GetTreatmentInfoPanel().GetPopup().GetEnhancedTreatmentShelfInitializer();
                shelfInit.Exit();
                NotificationCenter.Instance.HoverClosed.Invoke(new HoverNotificationEventArgs(HoverType.Enhanced));
                clientCardUI.SetEnhancementDarkBackGround(false);
                clientCardUI.SetClipButtonCanvasOverride(false);
                clientCardUI.SetEnhancedShelfButton(()=>{});
            }

            // Posted whether or not the shelf closed, to end the drag that started this refresh.
            NotificationCenter.Instance.DraggableEnhancementClosed.Invoke(new BaseNotificationEventArgs());
        }

        /// <summary>
        /// Counts down from the view count once per checked view. For example, 3 views with 2
        /// checked leaves 1, which returns false. The method returns true when the count reaches
        /// zero, including when there are no views at all.
        /// </summary>
        public bool IsAllEnhancementIsAddedToShelf(EnhancedShelfSelectedProductManager productManager)
        {
            var isAllEnhancementsAdded = productManager.GetViewSize();

            for (int i = 0; i < productManager.GetViewSize(); i++)
            {
                var it = productManager.GetView(i);
                if (it.data.isCheckMarkOn)
                {
                    isAllEnhancementsAdded--;
                }
            }

            if(isAllEnhancementsAdded > 0)
            {
                return false;
            }
            else if(isAllEnhancementsAdded == 0)
            {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Builds the shortage list over every required enhancement, but blocks only when the
        /// dragged medicine is short. For example, needing 3 and holding 1 lists a shortage of 2. A
        /// shortage of some other medicine alone still returns true.
        /// </summary>
        private bool HaveEnoughResources(EnhancedTreatmentShelfUI shelfUI, MedicineDatabaseEntry _med, HospitalCharacterInfo info, BeautyPackElement beautyPackElement)
        {
            List<MissingMedicine> missingMedicine = new List<MissingMedicine>();

            foreach (var enchancement in beautyPackElement.requiredEnhancements)
            {
                int required = enchancement.Amount;
                int current = GameState.Get().GetCureCount(enchancement.Med.GetMedicineRef());

                if (required > current)
                {
                    missingMedicine.Add(new MissingMedicine(enchancement.Med, required - current, MissingResoucesCategory.Treatment.ToString(), beautyPackElement.DiagRoom.ToString()));
                }
            }

            //if all is correct don't open special window
            if (missingMedicine.Count <= 0)
            {
                return true;
            }

            MissingMedicine missItem = null;
            for (int i = 0; i < missingMedicine.Count; i++)
            {
                var item = missingMedicine[i];
                if (item.GetMedicine() == _med)
                {
                    missItem = item;
                    break;
                }
            }

            if (missItem == null)
            {
                return true;
            }

            // Opens the popup with only the dragged medicine's shortage. It passes, as the popup's
            // action, a call to RefreshSelectedShelfView for that medicine.
            var notEnoughUI = UIManager.onGetPanelReference.Invoke(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
            notEnoughUI.Open(new List<IMissingResource>() { missItem }, false,
                () => RefreshSelectedShelfView(shelfUI, missItem.GetMedicine(), info, beautyPackElement), null, null, 1f, false);
            UIManager.onShowPanel.Invoke(UiPanel.NotEnoughResourcesPopup);

            return false;
        }

        /// <summary>
        /// Counts the enhancements that are not yet placed and whose stock meets their Amount. For
        /// example, with one placed, one holding 5 of 3 and one holding 1 of 2, it returns 1.
        /// </summary>
        public int HowManyResourcesIsNeededForTreatment(BeautyPackElement beautyPackElement)
        {
            int curPassingCounter = 0;

            foreach (BeautyPackElementRequiredCure enchancement in beautyPackElement.requiredEnhancements)
            {
                if (enchancement.IsEnhancementAddToShelf)
                {
                    continue;
                }

                int required = enchancement.Amount;
                int current = GameState.Get().GetCureCount(enchancement.Med.GetMedicineRef());

                if (current >= required)
                {
                    curPassingCounter++;
                    continue;
                }
            }

            return curPassingCounter;
        }
    }
}
