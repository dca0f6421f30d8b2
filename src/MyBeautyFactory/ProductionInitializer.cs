/*
 * Drives the production popup for one medicine production machine. Open stores the machine and
 * loads its medicines, sorted by minimum level, plus the first locked one. Initialize then makes
 * map taps and zoom gestures close the popup, builds the header and fills the queue and slot
 * panels. The queue panel shows the item in production, the queued items, a drag-preview item and
 * empty rows, while a coroutine refreshes the remaining time once per second. Slots show tooltips
 * on press and spawn a draggable miniature when dragged; purchases and speed-ups rebuild the
 * header and queue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using I2.Loc;
using IsoEngine;
using MovementEffects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text;
using Json = Newtonsoft.Json.Linq;

namespace MyBeautyFactory
{
    public class ProductionInitializer : UIInitializer
    {
        private const string SELECT_TEXT = "Select cosmetic on the left side (add loc)";
        private const string UNLOCK_TEXT = "UNLOCK_AT_LEVEL";

        [SerializeField] private ProductionScreenController productionScreen = null;
        [SerializeField] private float zoomTime;
        [SerializeField] private float camMoveTime;
        [SerializeField] private Sprite InactiveQueueFrame = null;
        [SerializeField] private Sprite ActiveQueueFrame = null;
        [SerializeField] private GameObject miniaturePrefab = null;
        [SerializeField] private RectTransform draggableTarget = null;
        [SerializeField] private ScrollRect productionScrollingPanel;
        [SerializeField] private float popUpZoom = 6.5f;
        /// <summary>
        /// Drag distance in canvas units, scaled by the main canvas's y scale in GetSlotData. A
        /// drag spawns a miniature only when the pointer's vertical movement since drag start is at
        /// most this value, so with -50 the pointer must move down at least 50 scaled units.
        /// </summary>
        [SerializeField] private float showDraggableTreshold = -50.0f;
        
        private MedicineProductionMachine machine;
        private List<MedicineDatabaseEntry> meds;
        private MedicineDatabaseEntry firstLockedMed;
        /// <summary>
        /// Open returns at once while this is true; ChangeMachine sets it back to false.
        /// </summary>
        private bool open = false;
        private int baseTime;
        private int queueSize;
        private int maxQueue;
        /// <summary>
        /// Remaining seconds of the medicine in production. PrepareInProduction reads it from the
        /// machine and UpdateTime refreshes it each tick; a positive value lets
        /// InitializeQueuePanel start the timer.
        /// </summary>
        private int productionTime;
        private MedicineRef selectedMedicine;
        /// <summary>
        /// Medicine previewed while a miniature is dragged toward the queue. AddTempToQueue sets it
        /// and HideTempToQueue clears it. It is drawn as the in-production item when the machine is
        /// idle, otherwise as an extra queue row.
        /// </summary>
        private MedicineRef tempInQueue;
        /// <summary>
        /// Handle of the running UpdateTime coroutine, or null. InitializeQueuePanel checks it
        /// before starting a timer, and speed-up, ChangeMachine and Exit use it to kill the timer.
        /// </summary>
        IEnumerator<float> timeCoroutine = null;
        /// <summary>
        /// Set by Open and cleared by Exit. Exit does its cleanup only while this is true, so later
        /// Exit calls only remove the zoom handler.
        /// </summary>
        private bool isOpen = false;
        
        [SerializeField]
        private RectTransform scrollRect;

        [SerializeField] private HorizontalLayoutGroup horizontalLayout = null;

        /// <summary>
        /// Slot count that fits the visible scroll area. Above it, the area's width stays at this
        /// many slots and horizontal scrolling is turned on.
        /// </summary>
        [SerializeField] private int maxMedAmountPerView;

        /// <summary>
        /// Pointer y in screen pixels, captured when a slot drag begins and compared against the
        /// threshold on every drag event.
        /// </summary>
        private float dragStartYPosition;

        /// <summary>
        /// Of the arguments, only machine is kept. It must be assigned before SetMedsForMachine and
        /// Initialize, because both read it.
        /// </summary>
        public void Open(MedicineProductionMachine machine, int queueSize, int maxQueue, MedicineRef actualMedicine)
        {
            if(open) return;
            base.Open();

            this.machine = machine;
            SetMedsForMachine();
            Initialize();

            isOpen = true;
        }

        public void Initialize()
        {
            // Replaces the map's touch handler. A tap stops camera movement, closes the popup and
            // calls EnableParticlesZZZ(10) on every built production machine.
            HospitalAreasMapController.Map.ChangeOnTouchType(x =>
            {
                ReferenceHolder.Get().engine.MainCamera.StopCameraMoveAnywayAndUnblockPlayerInteraction();
                Exit();
                HospitalDataHolder.Instance.BuiltProductionMachines.ForEach((machin) =>
                {
                    machin.EnableParticlesZZZ(10);
                });
            });

            // A zoom gesture closes the popup; Exit removes this handler again.
            ReferenceHolder.Get().engine.MainCamera.OnZoomGesture += MainCamera_OnZoom;
            InitializeQueuePanel();
            
            // Header pages follow the machine's index in BuiltProductionMachines. The previous and
            // next actions are null with fewer than two machines, and the tips button gets an
            // action only once the tutorial condition holds. worldPosition offsets the machine
            // object by its half size on x and z.
            ProductionScreenData productionScreenData = new ProductionScreenData
            {
                onAddToClick = () =>
                {
                    if (selectedMedicine != null && machine != null)
                    {
                        machine.AddMedicineToQueue(selectedMedicine);
                    }
                },
                
                headerData = new ProductionHoverHeaderData
                {                    
                    viewStrategy = new ProductionHoverHeaderViewStrategy(),
                    titleTerm = machine.GetRoomInfo().ShopTitle,
                    previousProductionButtonAction = GetPrevMachineAction(),
                    nextProductionButtonAction = GetNextMachineAction(),
                    tipsButtonAction = TutorialConditions_MBF.IsFulfilled(new ShowProductionPopupWithWorkingInfographicButton()) ? TipsButtonClick : (UnityEngine.Events.UnityAction) null,
                    currentPageId = HospitalDataHolder.Instance.BuiltProductionMachines.IndexOf(machine),
                    totalPagesCount = HospitalDataHolder.Instance.BuiltProductionMachines.Count()
                },                    
                worldPosition = machine.GetActualGameObject().transform.position + new Vector3(machine.HalfSize.x, 0, machine.HalfSize.y)
            };  
            productionScreen.Initialize(productionScreenData);
            // The slot scroll goes back to the start before the slots are rebuilt with nothing
            // hidden.
            productionScreen.GetPopup().ScrollToZero();
            InitializeSlotsPanel(null);
        }

        private void MainCamera_OnZoom()
        {
            Exit();
        }

        /// <summary>
        /// Passing false stops any blinking whatever medicine is given. With true, nothing happens
        /// unless a slot image matches the medicine's sprite.
        /// </summary>
        public void BlinkMedicine(bool blink, MedicineRef medicine = null)
        {
            if (!blink)
            {
                TutorialUIController_MBF.Instance.StopBlinking();
                return;
            }
            
            var medicineElement = GetMedicineElement(medicine);
            
            if (medicineElement == null)
            {
                return;
            }
            
            TutorialUIController_MBF.Instance.BlinkImage(medicineElement, 1.15f, true, 0f);
        }

        /// <summary>
        /// Slots are matched by comparing each slot image's sprite name with the name of the sprite
        /// ResourcesHolder returns for the medicine. The first match in view order wins, and slots
        /// whose Image or sprite is missing are skipped.
        /// </summary>
        public GameObject GetMedicineElementGO(MedicineRef medicine)
        {
            if (medicine == null) return null;
            var slots = productionScreen.GetSlotsPanel().GetViews();

            foreach (var slot in slots)
            {
                if (slot == null || slot.sprite == null || slot.sprite.sprite == null) continue;

                if (slot.sprite.sprite.name == ResourcesHolder.Get().GetSpriteForCure(medicine).name)
                    return slot.gameObject;
            }

            return null;
        }

        /// <summary>
        /// Uses the same sprite-name matching as GetMedicineElementGO but returns the slot's Image,
        /// which BlinkMedicine hands to the tutorial blinker.
        /// </summary>
        public Image GetMedicineElement(MedicineRef medicine)
        {
            if (medicine == null)
                return null;
            
            var slots = productionScreen.GetSlotsPanel().GetViews();

            foreach (var slot in slots)
            {
                if (slot == null || slot.sprite == null || slot.sprite.sprite == null)
                    continue;

                if (slot.sprite.sprite.name == ResourcesHolder.Get().GetSpriteForCure(medicine).name)
                    return slot.sprite;
            }

            return null;
        }

        public MedicineProductionMachine GetCurrentMachine() => machine;

        public void InitializeQueueAndSlotPanel()
        {
            InitializeSlotsPanel(null);
            InitializeQueuePanel();
        }


        /// <summary>
        /// Builds one slot per entry in meds, in minimum-level order, then a trailing grayscaled
        /// slot for firstLockedMed when there is one. medicineToHide has an effect only when
        /// hideOne is true.
        /// </summary>
        public void InitializeSlotsPanel(MedicineDatabaseEntry medicineToHide, bool hideOne = false)
        {
            List<ProductionSlotData> medicinesData = new List<ProductionSlotData>();

            foreach (var med in meds)
            {
                var medData = GetSlotData(med);
                
                //needed to simulate sibiling instatiation in scroll view, visibil by the player
                if (hideOne && medicineToHide == med)
                {
                    // The dragged medicine keeps its position but loses its image and input
                    // handlers, so the list keeps its length and order while the miniature exists.
                    medData.image = null;
                    medData.onPointerDown = null;
                    medData.onBeginDragAction = null;
                    medData.onDragAction = null;
                }
                medicinesData.Add(medData);
            }

            if (firstLockedMed != null)
            {
                var medData = GetSlotData(firstLockedMed);
                medicinesData.Add(medData);
            }

            // Sizing runs before the slots panel is re-initialized, so it measures a view left
            // from the previous build.
            SetScrollRectDynamicSize();
            
            productionScreen.GetSlotsPanel().Initialize(medicinesData);
        }

        private void SetScrollRectDynamicSize()
        {
            // Counts one slot per medicine, plus one when a locked medicine exists, to match the
            // slots InitializeSlotsPanel builds.
            int viewsCount = meds.Count;
            
            if (ResourcesHolder.Get().GetFirstLockedMedicine(machine.productedMedicines) != null)
            {
                viewsCount++;
            }

            // The first existing slot view is the width reference, so the slots panel must already
            // hold at least one view.
            RectTransform elementPrefab = productionScreen.GetSlotsPanel().GetViews()[0].GetComponent<RectTransform>();
            float spacing = this.horizontalLayout.spacing;
            
            // Example with slot width 100, spacing 10 and maxMedAmountPerView 5: 4 views give (110
            // × 4) + 10 = 450 with scrolling off. 7 views are capped at (110 × 5) + 10 = 560 with
            // scrolling on.
            if (viewsCount <= maxMedAmountPerView)
            {                
                // During the tutorial at level 1 or below, the right padding is two spacings
                // instead of one.
                int rightPadding = TutorialValues_MBF.IsTutorialEnabled() && GameState.Get().actualLevel <= 1 ? 2 : 1;
                var views = productionScreen.GetSlotsPanel().GetViews();
                scrollRect.sizeDelta = new Vector2(((elementPrefab.sizeDelta.x + spacing) * viewsCount) + (spacing * rightPadding), scrollRect.sizeDelta.y);
                productionScrollingPanel.horizontal = false;
            }
            else
            {
                scrollRect.sizeDelta = new Vector2(((elementPrefab.sizeDelta.x + spacing) * maxMedAmountPerView) + (spacing), scrollRect.sizeDelta.y);
                productionScrollingPanel.horizontal = true;
            }
        }
        
        /// <summary>
        /// Rebuilds only the header and the add-to-queue action, with the same values Initialize
        /// uses, and leaves the slots and queue alone. The queue-enlarge and speed-up handlers call
        /// it before InitializeQueuePanel.
        /// </summary>
        public void InitializeDiamonds()
        {
            ProductionScreenData productionScreenData = new ProductionScreenData
            {                    
                headerData = new ProductionHoverHeaderData
                {                    
                    viewStrategy = new ProductionHoverHeaderViewStrategy(),
                    titleTerm = machine.GetRoomInfo().ShopTitle,
                    previousProductionButtonAction = GetPrevMachineAction(),
                    nextProductionButtonAction = GetNextMachineAction(),
                    tipsButtonAction = TutorialConditions_MBF.IsFulfilled(new ShowProductionPopupWithWorkingInfographicButton()) ? TipsButtonClick : (UnityEngine.Events.UnityAction) null,
                    currentPageId = HospitalDataHolder.Instance.BuiltProductionMachines.IndexOf(machine),
                    totalPagesCount = HospitalDataHolder.Instance.BuiltProductionMachines.Count()
                },
                onAddToClick = () =>
                {
                    if (selectedMedicine != null && machine != null)
                    {
                        machine.AddMedicineToQueue(selectedMedicine);
                    }
                },
                worldPosition = machine.GetActualGameObject().transform.position + new Vector3(machine.HalfSize.x, 0, machine.HalfSize.y)
            };
            productionScreen.Initialize(productionScreenData);
        }

        public void InitializeQueuePanel()
        {
            if (machine == null) return;

            InProductionData inProdData = PrepareInProduction();
        
            // The cost is computed once from the current QueueSize and captured by the click
            // handler. Each purchase rebuilds the panel, which computes the cost again for the new
            // size.
            var expandCost = DiamondCostCalculator.GetQueueSlotCost(machine.QueueSize);
        
            ProductionExpandData expandData = new ProductionExpandData
            {
                expandButtonData = new ButtonUI2Data{ 
                    onClick = () => { 
                        // With enough diamonds, it removes them, enlarges the queue, then rebuilds
                        // the header and queue panel. Otherwise it opens the IAP shop at its
                        // diamonds section if IAP is initialized, or shows message 55.
                        if(GameState.Get().DiamondAmount >= expandCost)
                        {
                            GameState.Get().RemoveDiamonds(expandCost, EconomySource.MissingResourcesBuy);

                            machine.EnlargeQueue();
                            InitializeDiamonds();
                            InitializeQueuePanel();
                        }
                        else
                        {
                            if(IAPController.instance.IsInitialized())
                            {
                                IAPShopUI shop = UIManager.onGetPanelReference.Invoke(UiPanel.IAPShopPopup)
                                    .GetComponent<IAPShopUI>();
                                shop.Open(IAPShopSection.sectionDiamonds, null, true);
                                UIManager.onShowPanel.Invoke(UiPanel.IAPShopPopup);

                                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.PopUp;
                                AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPPopUp.ToString(), 0, FunnelStepIAPPopUp.OpenIAPPopUp.ToString());
                            }
                            else
                            {
                                MessageController.instance.ShowMessage(55);
                            }
                        }
                    }, 
                    buttonText = expandCost.ToString()
                },
                active = machine.QueueSize < machine.GetMaxQueueSize()
            };

            List<ProductionQueueData> queueData = new List<ProductionQueueData>();

            // Each queued medicine becomes a row showing its cure sprite.
            foreach (var med in machine.GetMedicinesInQueue())
            {
                ProductionQueueData domain = new ProductionQueueData
                {
                    itemImage = ResourcesHolder.Get().GetSpriteForCure(med),
                    view = new ProductionQueueView()
                };

                queueData.Add(domain);
            }

            //DO NOT EXPOSE TEMP ITEM IN OTHER CLASSES AFTER REFACTORING IN ACTUALSLOCKS THIS IS REQUIRED

            if (tempInQueue != null)
            {
                // With nothing in production, the temp item takes the in-production slot with zero
                // progress and its full production time, the same values PrepareInProduction sets.
                if (machine.GetActualMedicine() == null)
                {
                    inProdData.viewStrategy = new TempItemProductionViewStrategy();
                    inProdData.itemImage = ResourcesHolder.Get().GetSpriteForCure(tempInQueue);
                    inProdData.timePassed = 0;
                    inProdData.timeRequired = (int) tempInQueue.GetMedicineProductionTime();
                }
                else
                {
                    // A temp item is appended only while the queue list is short of QueueSize - 1, so
                    // a drag preview never adds an extra row beyond the machine's capacity.
                    if (queueData.Count < machine.QueueSize - 1)
                    {
                        ProductionQueueData inqueueData = new ProductionQueueData
                        {
                            itemImage = ResourcesHolder.Get().GetSpriteForCure(tempInQueue),
                            view = new ProductionQueueView()
                        };

                        queueData.Add(inqueueData);
                    }
                }
            }

            // Pads with empty rows, showing the room icon, until there are exactly QueueSize - 1
            // rows; the machine's remaining capacity is the in-production slot. Example: QueueSize
            // 4 with one queued medicine adds two empty rows. The loop ends only on equality, so
            // it relies on the list holding at most QueueSize - 1 rows.
            while (queueData.Count != machine.QueueSize - 1)
            {
                ProductionQueueData domain = new ProductionQueueData
                {
                    view = new EmptyProductionQueueView(),
                    facilityIconImage = machine.GetRoomInfo().RoomIconWhite
                };

                queueData.Add(domain);
            }

            bool expandActive = queueSize < maxQueue;

            ProductionQueuePanelData newData = new ProductionQueuePanelData
            {
                inProduction = inProdData,
                expand = expandData,
                expandActive = machine.QueueSize < machine.GetMaxQueueSize(),
                inQueue = queueData,
                isNextInQueueLabelActive = machine.GetMedicinesInQueue().Count > 1
            };

            productionScreen.GetQueuePanel().Initialize(newData);

            // Starts the once-per-second timer when time remains and none is running.
            // PrepareInProduction refreshes productionTime only while a medicine is in production.
            if (productionTime > 0)
            {
                if (timeCoroutine == null)
                {
                    timeCoroutine = Timing.RunCoroutine(UpdateTime()); 
                }
            }
        }

        /// <summary>
        /// Builds the in-production view data. As a side effect it updates the shared
        /// productionTime field, which InitializeQueuePanel and UpdateTime read.
        /// </summary>
        private InProductionData PrepareInProduction()
        {
            Sprite producedItemIcon = null;

            if (machine.GetActualMedicine() != null)
            {
                producedItemIcon = ResourcesHolder.Get().GetSpriteForCure(machine.GetActualMedicine());
                productionTime = (int) machine.actualMedicineProductionTime;
            }

            // timePassed is the medicine's full ProductionTime minus the remaining productionTime.
            // Example: total 120 and remaining 45 give timePassed 75 and timeRequired 120.
            // productsCount is the queued medicines plus one if something is producing.
            InProductionData inProdData = new InProductionData
            {
                timePassed = ((machine.GetActualMedicine() != null)
                    ? (int) ResourcesHolder.Get().GetMedicineInfos(machine.GetActualMedicine()).ProductionTime
                    : 0) - productionTime,

                timeRequired = (machine.GetActualMedicine() != null)
                    ? (int) ResourcesHolder.Get().GetMedicineInfos(machine.GetActualMedicine()).ProductionTime
                    : 0,

                itemImage = producedItemIcon,

                viewStrategy = new InProductionViewStrategy(),
                
                isForFree = TutorialValues_MBF.IsSpeedUpProductionForFree(machine.GetActualMedicine()),

                productsCount = machine.GetMedicinesInQueue().Count + (machine.GetActualMedicine() != null ? 1 : 0),
                speedUpButtonData = new ButtonUI2Data
                {
                    buttonText = TutorialValues_MBF.IsSpeedUpProductionForFree(machine.GetActualMedicine()) ? ScriptLocalization.Get("FREE") : machine.GetSpeedUpProductionCost().ToString(),
                    buttonType = TutorialValues_MBF.IsSpeedUpProductionForFree(machine.GetActualMedicine()) ?  ButtonUI2.ButtonType.label : ButtonUI2.ButtonType.iconLabelIcon,
                    leftIconSprite = ResourcesHolder.Get().diamondSprite,
                    rightIconSprite = ResourcesHolder.Get().speedupIconSprite,
                    onClick = () =>
                    {
                        // Kills the running timer before speeding up, so InitializeQueuePanel can
                        // start a new one if productionTime is still positive afterwards.
                        if (timeCoroutine != null)
                        {
                            Timing.KillCoroutine(timeCoroutine);
                            timeCoroutine = null;
                        }

                        machine.SpeedUpWithDiamonds();
                        InitializeDiamonds();
                        InitializeQueuePanel();
                    },
                    blinking = TutorialValues_MBF.IsSpeedUpProductionButtonBlinking(machine.GetActualMedicine())
                },
            };

            // With nothing in production, the panel shows the machine's room icon, or the dragged
            // temp item with zero progress and its full production time.
            if (machine.GetActualMedicine() == null)
            {
                if (tempInQueue == null)
                {
                    inProdData.viewStrategy = new NoneInProductionViewStrategy();
                    inProdData.facilityIconImage = machine.GetRoomInfo().RoomIconWhite;
                }
                else
                {
                    inProdData.viewStrategy = new TempItemProductionViewStrategy();
                    inProdData.itemImage = ResourcesHolder.Get().GetSpriteForCure(tempInQueue);
                    inProdData.timePassed = 0;
                    inProdData.timeRequired = (int) tempInQueue.GetMedicineProductionTime();
                }
            }

            return inProdData;
        }

        /// <summary>
        /// Finds the meds entry whose ref equals selectedMedicine, falling back to meds[0] when
        /// none matches, and lists each prerequisite's owned and required amounts. With no
        /// selection, the tooltip gets a new empty list.
        /// </summary>
        public void InitializePrerequisitesToolTipData(ToolTipData toolTipData)
        {
            toolTipData.prerequisitesToolTipItemData = new List<PrerequisitesToolTipItemData>();

            if (selectedMedicine != null)
            {
                MedicineDatabaseEntry selMed = meds[0];
                foreach (var med in meds)
                {
                    if (med.GetMedicineRef() == selectedMedicine)
                    {
                        selMed = med;
                        break;
                    }
                }

                List<ProductionRequiredData> items = GetPrequisitiesList(selMed);
                foreach (var item in items)
                {
                    toolTipData.prerequisitesToolTipItemData.Add(new PrerequisitesToolTipItemData
                    {
                        possessAmountOfPrerequisite = item.currentAmount,
                        requiredAmountOfPrerequisite = item.requiredAmount,
                        iconSprite = item.itemImage
                    });
                }
            };
        }

        private ProductionSlotData GetSlotData(MedicineDatabaseEntry med)
        {
            // The threshold is converted to screen pixels with the main canvas's y scale, because
            // drag positions come from Input.mousePosition.
            var treshold = showDraggableTreshold * UIManager.onGetPanelReference.Invoke(UiPanel.MainCanvas).transform.localScale.y;
            bool settedToPrepare = med.GetMedicineRef() == selectedMedicine;
            var count = MedicineBadgeHintsController.Get().GetMedicineNeededToHealCount(med.GetMedicineRef());
            bool needsMedicine = count > 0;
            MedicineDatabaseEntry medEntry = med;
            // Each slot has one ToolTipData, captured by its press handlers and filled again on
            // every press.
            ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference.Invoke(UiPanel.MainCanvas).GetComponent<Transform>().localScale);

            ProductionSlotData domain = new ProductionSlotData
            {
                active = true,
                image = med.image,
                needAmount = MedicineBadgeHintsController.Get().GetMedicineNeededToHealCount(med.GetMedicineRef()),
                onPointerDown = () =>
                {
                    // Pressing a slot selects its medicine and shows a prerequisite tooltip with
                    // the stored count and short production time. The big tooltip size is used
                    // when there are more than two prerequisites.
                    selectedMedicine = medEntry.GetMedicineRef();
                    
                    toolTipData.toolTipType = ToolTipType.PrerequisiteDescription;
                    toolTipData.ToolTipTitleKey = med.Name;
                    toolTipData.ItemAmountInStorage =GameState.Get().CheckCureCount(med.GetMedicineRef());
                    toolTipData.ItemProductionTimeText = UIController.GetFormattedShortTime((int)med.ProductionTime);
                    toolTipData.tooltipSize =  med.Prerequisities.Count > 2 ?  ToolTipSize.Big : ToolTipSize.Small;
                    
                    InitializePrerequisitesToolTipData(toolTipData);
                    ToolTipController.Instance.ShowToolTip(toolTipData);
                },
                onBeginDragAction = () =>
                {
                    dragStartYPosition = Input.mousePosition.y;
                },
                onDragAction = () =>
                {
                    // No miniature spawns while another tool is active.
                    if (UIController.get.ActiveTool != null )
                    {
                        return;
                    }
                    // Example: canvas scale 0.5 gives a threshold of -25. From a start at y 400, a
                    // pointer at 380 (delta -20) returns here, while at 370 (delta -30) the
                    // miniature spawns.
                    if(Input.mousePosition.y - dragStartYPosition > treshold)
                        return;

                    var productionPopupScreen = UIManager.onGetPanelReference.Invoke(UiPanel.ProductionPopup).GetComponent<ProductionScreenController>();
                    // The miniature is placed at the pointer, parented next to this popup and
                    // moved to the last sibling, so it draws above the popup.
                    GameObject draggable = Instantiate(miniaturePrefab);
                    Transform trans = draggable.transform;
                    trans.position = Input.mousePosition;
                    trans.SetParent(transform.parent);
                    trans.SetAsLastSibling();
                    trans.localScale =  Vector3.one;

                    // When meds plus one fits within maxMedAmountPerView, the miniature gets no
                    // scroll rect; otherwise it gets productionScrollingPanel. In both cases its
                    // callback rebuilds the slots with nothing hidden.
                    if (meds.Count + 1 <= maxMedAmountPerView)
                    {
                        draggable.GetComponent<ProductionDraggableMiniature>()
                            .Initialize(machine, null, draggableTarget, productionScreen.GetQueuePanelTransform(), medEntry.GetMedicineRef(), () =>
                            {
                                InitializeSlotsPanel(null);
                            });                     
                    }
                    else
                    {
                        draggable.GetComponent<ProductionDraggableMiniature>()
                            .Initialize(machine, productionScrollingPanel, draggableTarget, productionScreen.GetQueuePanelTransform(), medEntry.GetMedicineRef(), () =>
                            {
                                InitializeSlotsPanel(null);
                            });
                    }

                    // Blanks the dragged slot in place while the miniature is out.
                    InitializeSlotsPanel(medEntry, true);
                    
                    SoundsController.Instance.PlayPopHIghPitch();

                },
                selected = settedToPrepare,
                scroll = productionScreen.GetScroll()
            };
            
            //locked baby
            if (med == firstLockedMed)
            {
                // A locked entry is grayscaled and has no drag handlers. Pressing it selects it,
                // rebuilds the slots and shows an unlock-level tooltip instead of prerequisites.
                StringBuilder unlockText = new StringBuilder();
                unlockText.Append(ScriptLocalization.Get(UNLOCK_TEXT));
                unlockText.Append(" ");
                unlockText.Append(med.minimumLevel);
                
                domain.grayscaled = true;
                domain.onPointerDown = () =>
                {
                    ProductionInfoData productionInfoData = new ProductionInfoData
                    {
                        title = ScriptLocalization.Get(medEntry.Name),
                        unlockLevel = medEntry.minimumLevel,
                        view = new ProductionLockedViewStrategy()
                    };

                    selectedMedicine = medEntry.GetMedicineRef();

                    // hideOne is left false, so no slot is blanked; the rebuild only shows the new
                    // selection.
                    InitializeSlotsPanel(medEntry);

                    toolTipData.toolTipType = ToolTipType.UnlockOnLevelDescription;
                    toolTipData.ToolTipTitleKey = ResourcesHolder.Get().GetMedicineInfos(medEntry.GetMedicineRef()).Name;
                    toolTipData.medicineUnlockLevel = ResourcesHolder.Get().GetMedicineInfos(medEntry.GetMedicineRef()).minimumLevel;
                    ToolTipController.Instance.ShowToolTip(toolTipData);
                };

                domain.onBeginDragAction = null;
                domain.onDragAction = null;
                domain.scroll = productionScreen.GetScroll();
                domain.selected = settedToPrepare;
            }

            return domain;
        }

        /// <summary>
        /// Each prerequisite reports the player's current cure count against the required amount
        /// and its cure sprite. Its press handler shows the tooltip data held on that entry.
        /// </summary>
        private List<ProductionRequiredData> GetPrequisitiesList(MedicineDatabaseEntry med)
        {
            List<ProductionRequiredData> result = new List<ProductionRequiredData>();
            var prerequisities = med.Prerequisities;
            foreach (var p in prerequisities)
            {
                ProductionRequiredData singleResult = new ProductionRequiredData();
                var currentAmountOfCure = GameState.Get().GetCureCount(p.medicine.GetMedicineRef());
                singleResult.currentAmount = currentAmountOfCure;
                singleResult.requiredAmount = p.amount;
                singleResult.itemImage = ResourcesHolder.Get().GetSpriteForCure(p.medicine.GetMedicineRef());
                
                singleResult.OnPointerDown = () =>
                {
                    ToolTipController.Instance.ShowToolTip(singleResult.toolTipData);
                };
                
                result.Add(singleResult);
            }

            return result;
        }

        /// <summary>
        /// The zoom handler is removed before the isOpen check, so it comes off even when the popup
        /// is already closed.
        /// </summary>
        public void Exit()
        {
            ReferenceHolder.Get().engine.MainCamera.OnZoomGesture -= MainCamera_OnZoom;

            if (!isOpen)
                return;

            // Closes an active DraggableMiniature tool, so no drag is left running after the popup
            // closes.
            if (UIController.get.ActiveTool != null && UIController.get.ActiveTool.GetComponent<DraggableMiniature>() != null)
            {
                var draggableMiniature = UIController.get.ActiveTool.GetComponent<DraggableMiniature>();
                UIController.get.ActiveTool.GetComponent<DraggableMiniature>().Close();
            }
            
            selectedMedicine = null;
            
            if (timeCoroutine != null)
            {
                Timing.KillCoroutine(timeCoroutine);
                timeCoroutine = null;
            }
            UIManager.onClosePanel.Invoke(UiPanel.ProductionPopup);
            isOpen = false;
        }

        /// <summary>
        /// Switches the popup to another built machine. It marks the new machine for highlighting,
        /// clears the selection and timer, reloads its medicines, then asks the machine to show its
        /// queue popup and refreshes the slots.
        /// </summary>
        private void ChangeMachine(int index)
        {
            open = false;

            MedicineProductionMachine nextM = HospitalDataHolder.Instance.BuiltProductionMachines.ElementAt(index);

            //highlight trick to highlight new machine without oppening popup
            HighLightComponent.objToHighLighOnPanelShow = nextM.Tag;
            
            machine = nextM;
            selectedMedicine = null;
            Timing.KillCoroutine(timeCoroutine);
            timeCoroutine = null;
            SetMedsForMachine();

            machine.ShowQueuePopup();
            productionScreen.GetSlotsPanel().Refresh();
        }

        /// <summary>
        /// The target index is computed when the header is built and captured by the action, with
        /// wraparound. Example: with 3 machines and the current one at index 2, next goes to 0.
        /// </summary>
        private UnityAction GetNextMachineAction()
        {
            int prodMachinesLen = HospitalDataHolder.Instance.BuiltProductionMachines.Count;

            if (prodMachinesLen < 2)
                return null;

            int index = HospitalDataHolder.Instance.BuiltProductionMachines.IndexOf(machine);
            index++;
            if (index >= prodMachinesLen)
                index = 0;

            return new UnityAction(() => { ChangeMachine(index); });
        }

        /// <summary>
        /// Mirrors GetNextMachineAction with wraparound at the start. Example: with 3 machines and
        /// the current one at index 0, previous goes to 2.
        /// </summary>
        private UnityAction GetPrevMachineAction()
        {
            int prodMachinesLen = HospitalDataHolder.Instance.BuiltProductionMachines.Count;

            if (prodMachinesLen < 2)
                return null;

            int index = HospitalDataHolder.Instance.BuiltProductionMachines.IndexOf(machine);
            index--;
            if (index < 0)
                index = prodMachinesLen - 1;

            return new UnityAction(() => { ChangeMachine(index); });
        }
        
        /// <summary>
        /// Shows the Leather infographic when any of this machine's medicines is an AdvancedElixir,
        /// otherwise Basic. Its close callback calls the infographic's own Exit.
        /// </summary>
        private void TipsButtonClick()
        {
            var infographicScreenInit = UIManager.onGetPanelReference.Invoke(UiPanel.InfoGraphics).GetComponent<InfographicsScreenInitializer>();
            var infoType = meds.Any(x => x.GetMedicineRef().type == MedicineType.AdvancedElixir) ? InfographicType.Leather : InfographicType.Basic;
            infographicScreenInit.Open(infoType, () => { infographicScreenInit.Exit(); });
        }

        /// <summary>
        /// Each second, reads the remaining time from the machine and sends it with the full
        /// production time to the screen. It stops when the time reaches 0 or nothing is producing,
        /// then clears its handle and rebuilds the queue panel, which can start a new timer for the
        /// next item.
        /// </summary>
        private IEnumerator<float> UpdateTime()
        {
            while (productionTime > 0)
            {
                yield return Timing.WaitForSeconds(1);

                if (machine == null || machine.GetActualMedicine() == null) break; 
                
                productionTime = (machine != null) ? (int) machine.actualMedicineProductionTime : 0;
                productionScreen.SetRemainingTime(productionTime, (int) ResourcesHolder.Get().GetMedicineInfos(machine.GetActualMedicine()).ProductionTime);
            }

            timeCoroutine = null;

            InitializeQueuePanel();
        }

        /// <summary>
        /// Stores the previewed medicine and rebuilds the queue panel, which shows it in the
        /// in-production slot or as a queue row.
        /// </summary>
        public void AddTempToQueue(MedicineRef medicine, MedicineRef actualMedicine, MedicineProductionMachine medicineProductionMachine)
        {
            tempInQueue = medicine;
            InitializeQueuePanel();
        }

        /// <summary>
        /// Clears the preview and rebuilds the queue panel, which again shows only real queue
        /// contents and empty rows.
        /// </summary>
        public void HideTempToQueue(MedicineRef actualMedicine, MedicineProductionMachine medicineProductionMachine)
        {
            tempInQueue = null;
            InitializeQueuePanel();
        }
        
        private void SetMedsForMachine()
        {
            // meds is sorted by minimumLevel in ascending order. firstLockedMed comes from
            // ResourcesHolder for the same medicine types and becomes the extra trailing slot.
            meds = ResourcesHolder.Get().GetMedicinesOfType(machine.productedMedicines).OrderBy(x => x.minimumLevel).ToList();
            firstLockedMed = ResourcesHolder.Get().GetFirstLockedMedicine(machine.productedMedicines);
        }
    }
}
