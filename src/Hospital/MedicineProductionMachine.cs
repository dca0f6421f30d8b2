using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Hospital.Story.Actions;
using MireTra;
using MyBeautyFactory;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// A production machine: it makes the products of one medicine type. A product put into it
    /// takes its ingredients from storage at once; the machine makes one product at a time (for
    /// the product's production time, shortened by its mastery) while the others wait in its
    /// queue. A finished product waits on top of the machine until the player collects it into
    /// storage. Saved as "base;product!secondsLeft!queueSize!queued,queued;mastery".
    /// </summary>
    public class MedicineProductionMachine : MasterableRotatableObject
    {
        private const char DATA_SEPARATOR = '!';
        private const char QUEUE_SEPARATOR = ',';
        private const int START_QUEUE_SIZE = 2;

        /// <summary>
        /// Seconds left on the product being made.
        /// </summary>
        public float actualMedicineProductionTime;

        /// <summary>
        /// Slots of the machine, the one in production included.
        /// </summary>
        public int QueueSize = START_QUEUE_SIZE;

        /// <summary>
        /// Production time multiplier of the machine's mastery (1 without mastery).
        /// </summary>
        public float ProductionTimeMasteryMultiplier = 1f;

        private MedicineRef actualMedicine;
        private readonly List<MedicineRef> medicinesInQueue = new List<MedicineRef>();
        private GameObject zzzParticles;
        private Coroutine zzzCoroutine;

        /// <summary>
        /// The medicine type the machine makes: the type whose products name this machine.
        /// </summary>
        public MedicineType productedMedicines
        {
            get
            {
                ShopRoomInfo roomInfo = GetRoomInfo();
                MedicineDatabase database = ResourcesHolder.Get().medicines;
                if (roomInfo != null && database != null && database.cures != null)
                {
                    foreach (CureTypeInfo cureType in database.cures)
                    {
                        if (cureType == null)
                        {
                            continue;
                        }
                        if (cureType.ProducedBy != null && cureType.ProducedBy.Tag == roomInfo.Tag)
                        {
                            return cureType.type;
                        }
                        if (cureType.medicines != null && cureType.medicines.Exists(x => x != null && x.producedIn != null && x.producedIn.Tag == roomInfo.Tag))
                        {
                            return cureType.type;
                        }
                    }
                }
                return default(MedicineType);
            }
        }

        public MedicineRef GetActualMedicine()
        {
            return actualMedicine;
        }

        /// <summary>
        /// Products waiting behind the one in production.
        /// </summary>
        public List<MedicineRef> GetMedicinesInQueue()
        {
            return medicinesInQueue;
        }

        public int GetMaxQueueSize()
        {
            return HospitalDataHolder.Instance.MaxQueueSize;
        }

        public bool IsProducing()
        {
            return actualMedicine != null;
        }

        /// <summary>
        /// Seconds until the whole queue is made.
        /// </summary>
        public float GetTimeToEndProduction()
        {
            if (actualMedicine == null)
            {
                return 0f;
            }
            float time = Mathf.Max(0f, actualMedicineProductionTime);
            foreach (MedicineRef medicine in medicinesInQueue)
            {
                time += GetProductionTime(medicine);
            }
            return time;
        }

        private float GetProductionTime(MedicineRef medicine)
        {
            return ResourcesHolder.Get().GetMedicineInfos(medicine).ProductionTime * ProductionTimeMasteryMultiplier;
        }

        #region Queue

        /// <summary>
        /// Puts a product into the machine: its ingredients are taken from storage (missing ones
        /// are offered for diamonds first) and it is made now or waits in the queue. Nothing
        /// happens when the queue is full or the product is not unlocked.
        /// </summary>
        public bool AddMedicineToQueue(MedicineRef medicine)
        {
            if (medicine == null || state != State.working)
            {
                return false;
            }
            MedicineDatabaseEntry entry = ResourcesHolder.Get().GetMedicineInfos(medicine);
            if (entry == null || entry.minimumLevel > GameState.Get().actualLevel)
            {
                return false;
            }
            if (actualMedicine != null && medicinesInQueue.Count >= QueueSize - 1)
            {
                SoundsController.Instance.PlayButtonClickInactive(true);
                return false;
            }

            List<IMissingResource> missing = new List<IMissingResource>();
            foreach (MedicinePrerequisite prerequisite in entry.Prerequisities)
            {
                if (prerequisite == null || prerequisite.medicine == null)
                {
                    continue;
                }
                int lacking = prerequisite.amount - GameState.Get().GetCureCount(prerequisite.medicine.GetMedicineRef());
                if (lacking > 0)
                {
                    missing.Add(new MissingMedicine(prerequisite.medicine, lacking, MissingResoucesCategory.Production.ToString(), Tag));
                }
            }
            if (missing.Count > 0)
            {
                NotEnoughResourcesInitializer initializer = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
                UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                initializer.Open(missing, false, () =>
                {
                    // The popup bought what was missing; the product goes in with it.
                    AddMedicineToQueue(medicine);
                }, null, null);
                return false;
            }

            foreach (MedicinePrerequisite prerequisite in entry.Prerequisities)
            {
                if (prerequisite != null && prerequisite.medicine != null && prerequisite.amount > 0)
                {
                    GameState.Get().GetCure(prerequisite.medicine.GetMedicineRef(), prerequisite.amount, EconomySource.ProductionMachine);
                }
            }

            SoundsController.Instance.PlayMakerInProduction(this);
            NotificationCenter.Instance.MedicineProductionStarted.Invoke(new BluePotionsCollectedEventArgs(medicine));
            if (actualMedicine == null)
            {
                StartProduction(medicine);
            }
            else
            {
                medicinesInQueue.Add(medicine);
            }
            RefreshProductionPopup();
            return true;
        }

        private void StartProduction(MedicineRef medicine)
        {
            actualMedicine = medicine;
            actualMedicineProductionTime = GetProductionTime(medicine);
            StopZzz();
            NotificationCenter.Instance.ProductionStarted.Invoke(new ProductionStartedEventArgs(medicine));
        }

        /// <summary>
        /// One more product may wait in the machine (already paid for by the caller).
        /// </summary>
        public void EnlargeQueue()
        {
            QueueSize = Mathf.Min(QueueSize + 1, GetMaxQueueSize());
        }

        /// <summary>
        /// Diamonds needed to finish the product being made now.
        /// </summary>
        public int GetSpeedUpProductionCost()
        {
            if (actualMedicine == null)
            {
                return 0;
            }
            return DiamondCostCalculator.GetCostForAction(actualMedicineProductionTime, GetProductionTime(actualMedicine), Tag);
        }

        /// <summary>
        /// Finishes the product being made for diamonds (free in the tutorial step that asks for
        /// it); without enough diamonds the diamond shop opens.
        /// </summary>
        public bool SpeedUpWithDiamonds()
        {
            if (actualMedicine == null)
            {
                return false;
            }
            int cost = TutorialValues_MBF.IsSpeedUpProductionForFree(actualMedicine) ? 0 : GetSpeedUpProductionCost();
            if (GameState.Get().DiamondAmount < cost)
            {
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                IAPShopUI iapShop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                iapShop.Open(IAPShopSection.sectionDiamonds, () => { }, true);
                return false;
            }
            if (cost > 0)
            {
                GameState.Get().RemoveDiamonds(cost, EconomySource.SpeedUpProduction, true);
                NotificationCenter.Instance.BoughtWithDiamonds.Invoke(new BoughtWithDiamondsEventArgs(null));
            }
            actualMedicineProductionTime = 0f;
            FinishProduction();
            return true;
        }

        /// <summary>
        /// The product is made: it waits on the machine to be collected, and the next one starts.
        /// </summary>
        private void FinishProduction()
        {
            MedicineRef finished = actualMedicine;
            if (finished == null)
            {
                return;
            }
            actualMedicine = null;
            actualMedicineProductionTime = 0f;
            AddCollectable(new CollectableData(finished, 1));
            NotificationCenter.Instance.ProductionEnded.Invoke(new BluePotionsCollectedEventArgs(finished));
            StoryNotificationCenter.Instance.itemActionEvent.Invoke(new ActionEventItemArgs(StoryAction.StoryActionType.PRODUCE, StoryAction.StoryActionSubject.RESOURCE, finished, 1));
            if (medicinesInQueue.Count > 0)
            {
                MedicineRef next = medicinesInQueue[0];
                medicinesInQueue.RemoveAt(0);
                StartProduction(next);
            }
            RefreshProductionPopup();
        }

        public override void IsoUpdate()
        {
            base.IsoUpdate();
            if (state != State.working || actualMedicine == null)
            {
                return;
            }
            actualMedicineProductionTime -= Time.deltaTime;
            if (actualMedicineProductionTime <= 0)
            {
                FinishProduction();
            }
        }

        /// <summary>
        /// Message 1 carries the seconds the game spent away; they are applied to the timers.
        /// </summary>
        public override void Notify(int id, object parameters = null)
        {
            base.Notify(id, parameters);
            if (id == 1 && parameters is float)
            {
                EmulateTime((float)parameters);
            }
        }

        /// <summary>
        /// Time away makes the products it covers, in queue order.
        /// </summary>
        public override void EmulateTime(float time)
        {
            base.EmulateTime(time);
            if (state != State.working)
            {
                return;
            }
            while (time > 0 && actualMedicine != null)
            {
                float used = Mathf.Min(time, Mathf.Max(0f, actualMedicineProductionTime));
                actualMedicineProductionTime -= used;
                time -= used;
                if (actualMedicineProductionTime <= 0)
                {
                    FinishProduction();
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the product being dragged over the machine as the next one in its queue, only
        /// where the queue has room for it (as AddMedicineToQueue would take it).
        /// </summary>
        public void ShowMedicineInQueue(MedicineRef medicine)
        {
            ProductionInitializer popup = GetProductionPopup();
            if (popup != null && (actualMedicine == null || medicinesInQueue.Count < QueueSize - 1))
            {
                popup.AddTempToQueue(medicine, actualMedicine, this);
            }
        }

        public void HideMedicineInQueue()
        {
            ProductionInitializer popup = GetProductionPopup();
            if (popup != null)
            {
                popup.HideTempToQueue(actualMedicine, this);
            }
        }

        /// <summary>
        /// Opens the production popup on this machine.
        /// </summary>
        public void ShowQueuePopup()
        {
            ProductionInitializer popup = GetProductionPopup();
            if (popup != null)
            {
                popup.Open(this, QueueSize, GetMaxQueueSize(), actualMedicine);
            }
        }

        private ProductionInitializer GetProductionPopup()
        {
            GameObject panel = UIManager.onGetPanelReference(UiPanel.ProductionPopup);
            return panel != null ? panel.GetComponent<ProductionInitializer>() : null;
        }

        private void RefreshProductionPopup()
        {
            ProductionInitializer popup = GetProductionPopup();
            if (popup != null && popup.gameObject.activeInHierarchy && popup.GetCurrentMachine() == this)
            {
                popup.InitializeQueuePanel();
            }
        }

        #endregion

        #region Idle particles

        /// <summary>
        /// An idle machine shows its sleeping particles after the given seconds; a working one
        /// hides them.
        /// </summary>
        public void EnableParticlesZZZ(int delay)
        {
            StopZzz();
            if (IsProducing() || state != State.working || !isActiveAndEnabled)
            {
                return;
            }
            zzzCoroutine = StartCoroutine(ShowZzzAfter(delay));
        }

        private IEnumerator ShowZzzAfter(int delay)
        {
            yield return new WaitForSeconds(Mathf.Max(0, delay));
            zzzCoroutine = null;
            if (IsProducing() || ResourcesHolder.Get().ZzzDocPrefab == null)
            {
                yield break;
            }
            zzzParticles = Instantiate(ResourcesHolder.Get().ZzzDocPrefab, GetActualGameObject().transform);
            zzzParticles.transform.localPosition = new Vector3(HalfSize.x, 2f, HalfSize.y);
            zzzParticles.SetActive(true);
        }

        private void StopZzz()
        {
            if (zzzCoroutine != null)
            {
                StopCoroutine(zzzCoroutine);
                zzzCoroutine = null;
            }
            if (zzzParticles != null)
            {
                Destroy(zzzParticles);
                zzzParticles = null;
            }
        }

        #endregion

        #region Save

        protected override void LoadFromString(string save, float timePassed, int actionsDone = 0)
        {
            // The machine's own data is read first, so the time away runs its loaded production.
            string[] parts = save.Split(';');
            actualMedicine = null;
            medicinesInQueue.Clear();
            QueueSize = START_QUEUE_SIZE;
            if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
            {
                string[] data = parts[1].Split(DATA_SEPARATOR);
                if (data.Length > 0 && !string.IsNullOrEmpty(data[0]) && data[0] != "null")
                {
                    actualMedicine = MedicineRef.Parse(data[0]);
                }
                float timeLeft;
                if (data.Length > 1 && float.TryParse(data[1], NumberStyles.Float, CultureInfo.InvariantCulture, out timeLeft))
                {
                    actualMedicineProductionTime = Mathf.Max(0f, timeLeft);
                }
                int size;
                if (data.Length > 2 && int.TryParse(data[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out size))
                {
                    QueueSize = Mathf.Max(START_QUEUE_SIZE, size);
                }
                if (data.Length > 3 && !string.IsNullOrEmpty(data[3]))
                {
                    foreach (string queued in data[3].Split(QUEUE_SEPARATOR))
                    {
                        MedicineRef medicine = string.IsNullOrEmpty(queued) ? null : MedicineRef.Parse(queued);
                        if (medicine != null)
                        {
                            medicinesInQueue.Add(medicine);
                        }
                    }
                }
            }
            base.LoadFromString(save, timePassed, actionsDone);
        }

        protected override string SaveToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.SaveToString());
            builder.Append(";");
            builder.Append(actualMedicine != null ? Checkers.CheckedMedicine(actualMedicine, Tag) : "null");
            builder.Append(DATA_SEPARATOR);
            builder.Append(Mathf.Max(0f, actualMedicineProductionTime).ToString("0.##", CultureInfo.InvariantCulture));
            builder.Append(DATA_SEPARATOR);
            builder.Append(Checkers.CheckedAmount(QueueSize, 1, int.MaxValue, Tag + " QueueSize: ").ToString(CultureInfo.InvariantCulture));
            builder.Append(DATA_SEPARATOR);
            for (int i = 0; i < medicinesInQueue.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(QUEUE_SEPARATOR);
                }
                builder.Append(Checkers.CheckedMedicine(medicinesInQueue[i], Tag));
            }
            builder.Append(";");
            builder.Append(SaveToStringMastership());
            return builder.ToString();
        }

        #endregion

        #region Clicks and mastery

        /// <summary>
        /// A tap collects the finished products; with none waiting it opens the production popup.
        /// </summary>
        protected override void OnClickWorking()
        {
            if (visitingMode)
            {
                return;
            }
            if (collectables != null && collectables.Count > 0)
            {
                while (collectables.Count > 0 && CollectCollectable(false))
                {
                }
                return;
            }
            ShowQueuePopup();
        }

        protected override void OnClickWaitForUser()
        {
            base.OnClickWaitForUser();
            GrantBuildExperience();
        }

        protected override void UpdateMasteryMultipliers()
        {
            ProductionTimeMasteryMultiplier = MasterableConfigData != null ? GetMasterableMultiplier(MasterableMultiplierType.Time) : 1f;
        }

        public override void RefreshMasteryView(bool showAnimation = true)
        {
            DiagnosticRoomStars stars = GetActualGameObject().GetComponentInChildren<DiagnosticRoomStars>(true);
            if (stars != null)
            {
                stars.SetAppearance(CurrentMasteryLevel);
            }
        }

        /// <summary>
        /// Seconds the next mastery level takes off the product being made; 0 when idle.
        /// </summary>
        public override int CalcTimeToMastershipUpgrade()
        {
            if (MasterableConfigData == null || actualMedicine == null)
            {
                return 0;
            }
            float next = GetMasterableMultiplier(MasterableMultiplierType.Time, true);
            float baseTime = ResourcesHolder.Get().GetMedicineInfos(actualMedicine).ProductionTime;
            return Mathf.Max(0, Mathf.RoundToInt(baseTime * (ProductionTimeMasteryMultiplier - next)));
        }

        protected override StoryAction.StoryActionSubject GetStoryActionSubject()
        {
            return StoryAction.StoryActionSubject.PRODUCTION_BUILDING;
        }

        public override void IsoDestroy()
        {
            StopZzz();
            base.IsoDestroy();
        }

        #endregion
    }
}
