/*
 * Hover panel for a diagnostic room that shows the patient being diagnosed, a row of queue slots
 * and a timer for the current diagnosis. The patient list is shared with the caller: its first
 * entry is the current patient and each later entry fills a slot, so slot i shows entry i + 1. The
 * panel is a single instance that Open reuses and fills through Initialize. The last child of
 * patientContainer is always the buy slot, which EnlargeQueue keeps at the end.
 * ActualizePatientList refreshes the avatars and empty slots and moves the patient-card button,
 * and Update redraws the timer each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hospital;
using I2.Loc;
using SimpleUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleUI
{
    using static UIController;

    public class DiagnosticHover : MastershipHover
    {
        /// <summary>
        /// The single instance shared by Open and GetActive; it is created once and reused for
        /// later opens.
        /// </summary>
        private static DiagnosticHover hover;

        [SerializeField] GameObject counterIndicator        = null;
        [SerializeField] Image      currentPatientImageBody = null;
        [SerializeField] Image      currentPatientImageHead = null;
        [SerializeField] PointerDownListener currentPatientListener = null;

        [SerializeField] GameObject                CurrentPatientText           = null;
        [SerializeField] TextMeshProUGUI           expandQueueCostText          = null;
        [SerializeField] GameObject                Glow                         = null;
        [SerializeField] TextMeshProUGUI           machineName                  = null;
        [SerializeField] GameObject                patientContainer             = null;
        [SerializeField] TextMeshProUGUI           patientsToDiagnoseCounterText = null;
        [SerializeField] GameObject                ShowPatientCard              = null;
        [SerializeField] GameObject SpeedUpButton     = null;
        [SerializeField] TextMeshProUGUI SpeedUpCostText       = null;
        [SerializeField] ProgressBarController time                     = null;
        [SerializeField] TextMeshProUGUI timeCounter     = null;
        [SerializeField] GameObject      Waiting         = null;
        /// <summary>
        /// Patient count read from HospitalDataHolder for this room type; the counter indicator is
        /// shown only when it is above zero.
        /// </summary>
        private int        counter;
        /// <summary>
        /// Zero means the indicator's layout position has not been read yet; it is captured once in
        /// Initialize.
        /// </summary>
        private Vector3    counterPosition = Vector3.zero;
        private bool       initialized;
        private BasePatientAI       patient;
        private LinkedList<IDiagnosePatient> patients;
        private GameObject prefab;
        /// <summary>
        /// Number of container children, buy slot included, so it matches the size passed to
        /// InitializeContainer.
        /// </summary>
        private int        queueSize;

        private DiagnosticRoom room;

        /// <summary>
        /// Returns null without opening while the hover tutorial condition is unmet. The 0.5 scale
        /// is set after Initialize, so every open ends at that scale.
        /// </summary>
        public static DiagnosticHover Open(Vector2 worldPosition, LinkedList<IDiagnosePatient> patients, int queueSize,
            DiagnosticRoom room)
        {
            if (!TutorialConditions_MBF.IsFulfilled(new ShowHoverTutorialCondition(HoverType.None)))
            {
                return null;
            }

            if (hover == null)
            {
                GameObject instance = UnityEngine.Object.Instantiate(get.diagnosticHoverPrefab);
                hover = instance.GetComponent<DiagnosticHover>();
            }

            hover.Initialize(worldPosition, patients, queueSize, room);
            hover.SetHoverFrame(queueSize);
            hover.gameObject.transform.localScale = Vector3.one * 0.5f;

            return hover;
        }

        public override void Close()
        {
            base.Close();
            // The card button may sit inside a queue slot; it is moved out before the slots are
            // destroyed so that it is not destroyed with them.
            ShowPatientCard.transform.SetParent(CurrentPatientText.transform.parent);

            ClearPatientContainer();

            initialized = false;
        }

        private void ClearPatientContainer()
        {
            // Stops at childCount - 1 so the buy slot survives. Destroy is deferred to the end of
            // the frame, so the indices stay stable during the loop.
            for (int i = 0; i < patientContainer.transform.childCount - 1; i++)
            {
                Destroy(patientContainer.transform.GetChild(i).gameObject);
            }
        }

        protected void Initialize(Vector2 worldPosition, LinkedList<IDiagnosePatient> patients, int queueSize,
            DiagnosticRoom room)
        {
            // Order matters: room and patients are stored before SetShowPatientCardButton reads
            // them, and counter is set before the indicator is shown.
            base.Initialize();

            SetLayout();

            gameObject.SetActive(true);

            SpeedUpCostText.text = room.GetSpeedUpDiagnoseCost().ToString();

            SetWorldPointHovering(new Vector3(worldPosition.x, 0, worldPosition.y));

            initialized = true;

            // Adds queueSize - 1 slots next to the existing buy slot, so a queue of 4 gives 3
            // slots plus the buy slot.
            InitializeContainer(queueSize);

            this.room     = room;
            this.patients = patients;

            counterIndicator.SetActive(false);

            // Records the indicator's layout position the first time it is read, so
            // SetShowPatientCardButton can restore it after moving the indicator to zero.
            if (counterPosition == Vector3.zero)
            {
                counterPosition = counterIndicator.GetComponent<RectTransform>().anchoredPosition;
            }

            counter = HospitalDataHolder.Instance.GetPatientCounterForDiagnoseRoom(room.RoomType);
            patientsToDiagnoseCounterText.text = counter.ToString();
            expandQueueCostText.text           = DiamondCostCalculator.GetQueueSlotCost(queueSize).ToString();
            machineName.text                   = DivideStringIntoLines(ScriptLocalization.Get(room.GetRoomInfo().ShopTitle), 19);

            SetShowPatientCardButton();
            SetMastershipButton(room);
        }

        private void InitializeContainer(int size)
        {
            prefab = ResourcesHolder.Get().DoctorHoverButton;

            EnlargeQueue(size - 1);
        }

        public void EnlargeQueue(int count)
        {
            // Saves the buy slot, which is the last child, before adding slots so it can be moved
            // back to the end afterwards.
            Transform transform = patientContainer.transform.GetChild(patientContainer.transform.childCount - 1);
            for (var i = 0; i < count; i++)
            {
                GameObject gameObject = Instantiate(prefab);
                gameObject.transform.SetParent(patientContainer.transform);
                gameObject.transform.localScale = Vector3.one;
            }

            transform.SetAsLastSibling();
            // Counts the buy slot too, so after EnlargeQueue(3) on an empty container queueSize is
            // 4.
            queueSize = patientContainer.transform.childCount;

            ActualizeEnlargeQueueCost();
        }

        public void HealNow()
        {
            if (room.isTaken)
            {
                room.HealNow(false);
            }
        }

        public void ActualizeEnlargeQueueCost()
        {
            // Writes the price of the next slot into the buy slot's label, reached through its
            // first child's first child.
            patientContainer.transform.GetChild(patientContainer.transform.childCount - 1).GetChild(0).GetChild(0)
                .GetComponent<TextMeshProUGUI>().text = "+" + DiamondCostCalculator.GetQueueSlotCost(queueSize);
        }

        public void EnlargeButton()
        {
            // The price depends only on queueSize, so it matches the label set by
            // ActualizeEnlargeQueueCost.
            var cost = DiamondCostCalculator.GetQueueSlotCost(queueSize);

            if (GameState.Get().DiamondAmount >= cost)
            {
                GameState.Get().RemoveDiamonds(cost, EconomySource.EnlargeQueue);
                NotificationCenter.Instance.BoughtWithDiamonds.Invoke(new BoughtWithDiamondsEventArgs());
                // Only the room is enlarged here; the hover's own slot count changes only through
                // EnlargeQueue.
                room.EnlargeQueue();
                ActualizeEnlargeQueueCost();
            }
            else
            {
                // Without enough diamonds, the shop opens on its diamond section instead.
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;

                var shopUI =
                    UIManager.onGetPanelReference.Invoke(UiPanel.IAPShopPopup).GetComponent<MyBeautyFactory.IAPShopUI>();
                UIManager.onShowPanel.Invoke(UiPanel.IAPShopPopup);
                shopUI.Open(IAPShopSection.sectionDiamonds, () => { }, true);
            }

            SetShowPatientCardButton();
        }

        public void SetBuyingEnable(bool value)
        {
            patientContainer.transform.GetChild(patientContainer.transform.childCount - 1).gameObject.SetActive(value);
        }

        public void ActualizePatientList(IDiagnosePatient diagnosePatient)
        {
            BasePatientAI tmp;
            if (diagnosePatient != null)
            {
                tmp = diagnosePatient.GetAI();
            }
            else
            {
                tmp = null;
            }

            // With no current patient and an empty queue, the current-patient area shows only its
            // text and the speed-up button and glow are hidden.
            if (tmp == null && patients.Count < 1)
            {
                SpeedUpButton.SetActive(false);
                currentPatientImageHead.enabled     = false;
                currentPatientImageBody.enabled     = false;
                currentPatientImageHead.material    = null;
                currentPatientImageBody.material    = null;
                Glow.SetActive(false);
                CurrentPatientText.SetActive(true);

                return;
            }

            if (tmp != null)
            {
                CurrentPatientText.SetActive(false);
                patient = tmp;

                currentPatientImageHead.enabled = true;
                currentPatientImageBody.enabled = true;
                currentPatientImageHead.sprite  = tmp.BaseCharacterInfo.AvatarHead;
                currentPatientImageBody.sprite  = tmp.BaseCharacterInfo.AvatarBody;

                // Both avatar parts are hidden if either sprite is missing, so a head is never
                // shown without a body.
                if (tmp.BaseCharacterInfo.AvatarHead == null ||
                    tmp.BaseCharacterInfo.AvatarBody == null)
                {
                    currentPatientImageHead.enabled = false;
                    currentPatientImageBody.enabled = false;
                }
                else
                {
                    currentPatientImageHead.enabled = true;
                    currentPatientImageBody.enabled = true;
                }
                
                currentPatientImageHead.material    = null;
                currentPatientImageBody.material    = null;
                time.gameObject.SetActive(true);
                Glow.SetActive(true);
                SpeedUpButton.SetActive(true);
            }

            Image head;
            Image body;

            // Slot i shows list entry i + 1, because entry 0 is the current patient; with 3
            // patients slots 0 and 1 are filled. Child 2 holds the head, child 1 the body, and
            // child 0 is hidden.
            for (var i = 0; i < patients.Count - 1; i++)
            {
                head = patientContainer.transform.GetChild(i).gameObject.transform.GetChild(2).GetComponent<Image>();
                head.enabled = true;
                head.sprite  = patients.ElementAt(i + 1).GetBaseCharacterInfo().AvatarHead;

                if (head.sprite == null)
                {
                    head.enabled = false;
                }

                patientContainer.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(false);

                body = patientContainer.transform.GetChild(i).gameObject.transform.GetChild(1).GetComponent<Image>();
                body.enabled = true;
                body.sprite  = patients.ElementAt(i + 1).GetBaseCharacterInfo().AvatarBody;

                if (body.sprite == null)
                {
                    body.enabled = false;
                }
            }

            if (gameObject.activeInHierarchy)
            {
                for (var i = 0; i < patients.Count - 1; i++)
                {
                    patientContainer.transform.GetChild(i).gameObject.transform.GetChild(3).gameObject.SetActive(false);
                }

                // Marks the slots after the filled ones as empty by hiding the avatars and showing
                // child 3. With QueueSize 5 and 2 patients, slots 1 to 3 are cleared. The i > -1
                // check skips index -1 when the list is empty.
                for (int i = patients.Count - 1; i < room.QueueSize - 1; i++)
                {
                    if (i > -1)
                    {
                        head = patientContainer.transform.GetChild(i).gameObject.transform.GetChild(2).GetComponent<Image>();
                        head.enabled = false;

                        body = patientContainer.transform.GetChild(i).gameObject.transform.GetChild(1).GetComponent<Image>();
                        body.enabled = false;
                        patientContainer.transform.GetChild(i).gameObject.transform.GetChild(3).gameObject.SetActive(true);

                        patientContainer.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
            }

            SetWaitingInfo();
            SetShowPatientCardButton();
        }

        private void SetWaitingInfo()
        {
            // Shown only when someone is waiting behind the current patient.
            if (patients.Count > 1)
            {
                Waiting.SetActive(true);
            }
            else
            {
                Waiting.SetActive(false);
            }
        }

        private void SetShowPatientCardButton()
        {
            ShowPatientCard.SetActive(true);

            // With no patients the card goes to the current-patient area at its recorded indicator
            // position. With free room it goes into slot Count - 1, the first empty slot: with 3
            // patients and queueSize 5 that is slot 2. When the queue is full both are hidden.
            if (patients.Count == 0)
            {
                ShowPatientCard.transform.SetParent(CurrentPatientText.transform.parent);
                ShowPatientCard.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                ShowPatientCard.transform.SetAsLastSibling();

                if (counter > 0)
                {
                    counterIndicator.GetComponent<RectTransform>().anchoredPosition = counterPosition;
                    counterIndicator.SetActive(true);
                }
            }
            else if (patients.Count > 0 && queueSize > patients.Count)
            {
                ShowPatientCard.transform.SetParent(patientContainer.transform.GetChild(patients.Count - 1));
                ShowPatientCard.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                ShowPatientCard.transform.SetAsLastSibling();

                if (counter > 0)
                {
                    counterIndicator.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                    counterIndicator.SetActive(true);
                }
            }
            else
            {
                ShowPatientCard.SetActive(false);
                counterIndicator.SetActive(false);
            }
        }

        protected override void Update()
        {
            base.Update();

            if (initialized)
            {
                // The timer runs only while the list is non-empty and fits the queue; otherwise
                // the bar and text are cleared.
                if (queueSize >= patients.Count && patients.Count > 0 && room != null)
                {
                    ActualizeCounterTime();
                }
                else
                {
                    ResetCounter();
                }
            }
        }

        private void ResetCounter()
        {
            time.SetValue(0);
            timeCounter.text = string.Empty;
        }

        private void ActualizeCounterTime()
        {
            if (room != null && patient != null)
            {
                // The bar's maximum is recomputed each frame from the patient's total treat time
                // in this room.
                var maxValue = ((IDiagnosePatient)patient).GetHospitalCharacterInfo().GetTotalTreatTime(room);
                time.SetMaxValue(maxValue);

                // Remaining time is truncated to whole seconds: a maximum of 60 with 12.5 elapsed
                // shows 47.
                var    timeLeft          = (int)(maxValue - ((IDiagnosePatient)patient).GetCurrentDiagnoseTime());
                string formattedTimeLeft = GetFormattedTime(timeLeft);

                timeCounter.text = formattedTimeLeft;
                time.SetValue(((IDiagnosePatient)patient).GetCurrentDiagnoseTime());
            }
        }

        /// <summary>
        /// Id 0 is the current patient; id n maps to queue slot n - 1, following the list layout.
        /// </summary>
        public Vector3 GetAvatarPosition(int id)
        {
            if (id == 0)
            {
                return currentPatientListener.transform.position;
            }

            return patientContainer.transform.GetChild(id - 1).gameObject.transform.position;
        }

        protected override void SetHoverScale()
        {
            if (ExtendedCanvasScaler.isPhone() && !ExtendedCanvasScaler.IsIphoneX())
                transform.localScale = Vector3.one * 0.6f;
            else
                transform.localScale = Vector3.one * 0.5f;
        }

        protected override void SetHoverFrame(int queueSize)
        {
            // Queues longer than 4 get the 850 by 650 frame and shorter ones the 900 by 550 frame;
            // the size is set while the pivot is at the top, and the pivot ends at the centre.
            if (queueSize > 4)
            {
                hoverFrame.pivot = new Vector2(0.5f, 1f);
                hoverFrame.sizeDelta = new Vector2(850f, 650f);
                hoverFrame.pivot = new Vector2(0.5f, 0.5f);
            }
            else
            {
                hoverFrame.pivot = new Vector2(0.5f, 1f);
                hoverFrame.sizeDelta = new Vector2(900f, 550f);
                hoverFrame.pivot = new Vector2(0.5f, 0.5f);
            }
        }

        public static DiagnosticHover GetActive()
        {
            return hover;
        }

        public void ButtonInfo()
        {
        }

        public void ButtonSeePatientCards()
        {
        }

        protected override void SetLayout()
        {
        }

        public override void ButtonMastership()
        {
        }

        public override void UpdateStars()
        {
            SetMastershipButton(room);
        }
    }
}
