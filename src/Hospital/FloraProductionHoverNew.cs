/*
 * Shows one shared hover panel for a flora patch, filled with tool elements that match the patch's
 * production state. Open checks a tutorial condition, creates the hover from the UI prefab on
 * first use, then Initialize stores the machine and info, clears earlier elements through
 * SetLayout and builds new ones by state. Every element is created by InitializeTool and kept in
 * slotAreaObjects, which is how the next SetLayout finds and destroys it. New tree and garden
 * patches list each type unlocked by level plus one locked preview, and renewable patches add a
 * help or ad tool next to renew. Open also highlights the field and posts a hover-opened
 * notification, and CloseWithNotification posts the matching close.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleUI;
using I2.Loc;
using System.Linq;
using System;

namespace Hospital
{
    public class FloraProductionHoverNew : ProductionHover
    {
        /// <summary>
        /// Single instance reused by every Open; set on first Open or by Setup.
        /// </summary>
        static FloraProductionHoverNew hover;

        /// <summary>
        /// Instantiated once per tool element by InitializeTool.
        /// </summary>
        [SerializeField] protected GameObject floraHoverElementPrefab;

        private FloraProductionMachine floraMachine;
        private FloraProductionMachineInfo floraInfo;

        [Header("Prefabs")]
        [SerializeField]
        protected GameObject floraToolPrefab;

        [Header("Title to hover")]
        [SerializeField]
        private Localize hoverName;

        /// <summary>
        /// Localization terms for the title, picked by SetHoverName from the flora type.
        /// </summary>
        [TermsPopup]
        [SerializeField]
        private string clayTerm = "-";

        [TermsPopup]
        [SerializeField]
        private string saltTerm = "-";

        [TermsPopup]
        [SerializeField]
        private string orchardTerm = "-";

        /// <summary>
        /// The fields are set before the state branch because each branch reads them; a state
        /// without a case builds no tools after the layout is cleared.
        /// </summary>
        protected void Initialize(FloraProductionMachine floraMachine, FloraProductionMachineInfo floraInfo, FloraProductionState state, Action OnClose)
        {
            this.floraMachine = floraMachine;
            this.floraInfo = floraInfo;

            base.Initialize(floraMachine, OnClose);

            SetLayout();

            switch (state)
            {
                case FloraProductionState.producing:
                    InitializeWaitingPatch();
                    break;
                case FloraProductionState.waitingForUser:
                    InitializeCollectingPatch();
                    break;
                case FloraProductionState.waitingForRenew:
                    InitializeRenewPatch();
                    break;
                case FloraProductionState.waitingForHelp:
                    InitializeWaitForHelpPatch();
                    break;
                case FloraProductionState.buildInitilizeHover:
                    InitializeNewPatch();
                    break;
            }
        }

        /// <summary>
        /// Without this clearing, reopening the shared hover would stack new tool elements on the
        /// old ones.
        /// </summary>
        protected override void SetLayout()
        {
            for (int i = 0; i < slotAreaObjects.Count; i++)
            {
                Destroy(slotAreaObjects[i].gameObject);
            }
            slotAreaObjects.Clear();
        }

        void InitializeWaitingPatch()
        {
            ItemHover.gameObject.SetActive(false);
            waitingMenu.SetActive(true);

            // Shows the growing plant's name, or an empty title when nothing is growing.
            if (floraMachine.GrowingPlant != null)
            {
                ResourcesHolder resourcesHolder = ResourcesHolder.Get();
                ElixirNameText.text = resourcesHolder.GetNameForCure(floraMachine.GrowingPlant);
            }
            else
            {
                ElixirNameText.text = string.Empty;
            }

        }

        void InitializeNewPatch()
        {

            waitingMenu.SetActive(false);
            ItemHover.gameObject.SetActive(true);

            // Trees and gardens offer a seed choice across all infos of the same type; other types
            // offer only the patch's own seed.
            if (floraInfo.floraType == FloraType.Tree || floraInfo.floraType == FloraType.Garden)
            {
                try
                {
                    // Ordering by unlockLVL makes the list follow unlock order, so
                    // orchTree[unlockedCount] below is the next type to unlock; placeholder infos
                    // are dropped.
                    List<ShopRoomInfo> floraInfos = HospitalAreasMapController.Map.drawerDatabase.DrawerItems.FindAll(sr => sr is FloraProductionMachineInfo).OrderBy(z => z.unlockLVL).ToList();
                    List<FloraProductionMachineInfo> orchTree = new List<FloraProductionMachineInfo>();
                    foreach (ShopRoomInfo shopInfo in floraInfos)
                    {
                        FloraProductionMachineInfo floraInfo = shopInfo as FloraProductionMachineInfo;
                        if (floraInfo != null && floraInfo.floraType == this.floraInfo.floraType && floraInfo.Tag != "TreePlaceHolder")
                        {
                            orchTree.Add(floraInfo);
                        }
                    }
                    int unlockedCount = 0;
                    for (int i = 0; i < orchTree.Count; i++)
                    {
                        if (orchTree[i] != null && orchTree[i].floraType == this.floraInfo.floraType && GameState.Get().actualLevel >= orchTree[i].unlockLVL)
                        {
                            InitializeTool(FloraToolType.seed, spotArea.transform, orchTree[i]);
                            unlockedCount++;
                        }
                    }
                    // Adds one locked preview of the next tree. For example, with level enough for
                    // 2 trees, unlockedCount is 2 and orchTree[2] is shown blocked. With all 4 unlocked,
                    // none is added.
                    if (unlockedCount < 4 && unlockedCount < orchTree.Count)
                    {
                        InitializeTool(FloraToolType.seed, spotArea.transform, orchTree[unlockedCount], true);
                    }
                }
                catch
                {
                    UnityEngine.Debug.LogError("Error with flora tree hover!");
                }


            }
            else
            {
                InitializeTool(FloraToolType.seed, spotArea.transform, floraInfo);
            }

            
        }

        void InitializeRenewPatch()
        {
            waitingMenu.SetActive(false);
            ItemHover.gameObject.SetActive(true);

            // Two when regrowths remain, else one.
            totalItems = floraMachine.RegrowthLeft > 0 ? 2 : 1;

            // Removes every scene object tagged "elidrag" before the tools are rebuilt.
            foreach (GameObject current in GameObject.FindGameObjectsWithTag("elidrag"))
            {
                Destroy(current);
            }

            UpdateHoverData();
        }

        /// <summary>
        /// Renew is always added. Help follows when HelpLeft is above zero, or else the ad tool
        /// when an ad is available. Because &amp;&amp; binds before ||, the ad tool shows when the
        /// player has none of the cultivation item, or has some and reward tools may show alongside
        /// regular ones: with a count of 0 it shows, with 3 only if
        /// IsRewardToolsShowAlongWithRegular returns true.
        /// </summary>
        public override void UpdateHoverData()
        {
            InitializeTool(FloraToolType.renew, spotArea.transform, floraInfo);

            if (floraMachine.HelpLeft > 0)
            {
                InitializeTool(FloraToolType.help, spotArea.transform, floraInfo);
            }
            else if (CheckAdAvailability())
            {
                if (AlgorithmHolder.IsRewardToolsShowAlongWithRegular() && GameState.Get().GetCureCount(floraInfo.cultivationItem) > 0 || GameState.Get().GetCureCount(floraInfo.cultivationItem) <= 0)
                {
                    InitializeTool(FloraToolType.watch_ad, spotArea.transform, floraInfo);
                }
            }
        }
        /// <summary>
        /// Only the renew tool is offered while the patch waits for help.
        /// </summary>
        void InitializeWaitForHelpPatch()
        {
            waitingMenu.SetActive(false);
            ItemHover.gameObject.SetActive(true);
            InitializeTool(FloraToolType.renew, spotArea.transform, floraInfo);
        }



        void InitializeCollectingPatch()
        {
            waitingMenu.SetActive(false);
            ItemHover.gameObject.SetActive(true);
            InitializeTool(FloraToolType.collect, spotArea.transform, floraInfo);
        }




        /// <summary>
        /// Creates one element, initializes it with no parent hover and sets its transform; adding
        /// it to slotAreaObjects lets SetLayout destroy it later, and SetAsLastSibling keeps
        /// elements in creation order.
        /// </summary>
        void InitializeTool(FloraToolType toolType, Transform parent, FloraProductionMachineInfo info, bool isBlocked = false)
        {
            GameObject toolObject = Instantiate(floraHoverElementPrefab);

            toolObject.GetComponent<FloraHoverElement>().Initialize(floraMachine, info, null/*parentHover*/, floraToolPrefab, toolType, isBlocked);
            toolObject.transform.position = Vector3.zero;
            toolObject.transform.SetParent(parent);
            toolObject.transform.localScale = Vector3.one;
            toolObject.transform.SetAsLastSibling();
            toolObject.SetActive(true);
            slotAreaObjects.Add(toolObject.gameObject);
        }

        /// <summary>
        /// First non-null active element, or null when none is active.
        /// </summary>
        public GameObject GetActiveHoverElement()
        {
            if (slotAreaObjects != null)
            {
                foreach (GameObject item in slotAreaObjects)
                {
                    if (item != null)
                    {
                        if (item.activeSelf)
                            return item;
                    }
                }
            }
            return null;
        }

        public override void SpeedUpWithDiamonds()
        {
            floraMachine.SpeedUpWithDiamonds();
        }

        public static FloraProductionHoverNew Open(FloraProductionMachine machine, FloraProductionMachineInfo floraInfo, FloraProductionState floarState, Action OnClose = null)
        {

            // When the tutorial condition fails, nothing is opened or changed and null is
            // returned.
            if (!TutorialConditions_MBF.IsFulfilled(new ShowHoverTutorialCondition(SimpleUI.HoverType.None)))
            {
                return null;
            }

            if (hover == null)
            {
                var hoverPrefab = UIController.get.floraProductionHoverPrefabNew;
                var hoverObject = Instantiate(hoverPrefab);
                hover = hoverObject.GetComponent<FloraProductionHoverNew>();
            }

            hover.Initialize(machine, floraInfo, floarState, OnClose);
            hover.SetHoverName(floraInfo.floraType);

            machine.HighlightField();

            NotificationCenter.Instance.HoverOpened.Invoke(new HoverNotificationEventArgs(HoverType.FloraProductionHover));

            return hover;
        }

        /// <summary>
        /// Returns the hover only while its object is active; hover must already exist, since its
        /// gameObject is read directly.
        /// </summary>
        public static FloraProductionHoverNew GetActive()
        {
            return (hover.gameObject.activeSelf)? hover : null;
        }

        /// <summary>
        /// Lets an instance created outside Open become the shared one that Open reuses.
        /// </summary>
        protected override void Setup()
        {
            hover = this;
        }

        public void CloseWithNotification()
        {
            base.Close();
            NotificationCenter.Instance.HoverClosed.Invoke(new HoverNotificationEventArgs(HoverType.FloraProductionHover));
        }

        /// <summary>
        /// Garden and any other type without a case leave the current title unchanged.
        /// </summary>
        public void SetHoverName(FloraType floraType)
        {
            switch (floraType)
            {
                case FloraType.Tree:
                    hoverName.SetTerm(orchardTerm);
                    break;
                case FloraType.Salt:
                    hoverName.SetTerm(saltTerm);
                    break;
                case FloraType.Clay:
                    hoverName.SetTerm(clayTerm);
                    break;
            }
        }

        /// <summary>
        /// True only when the level reaches the ad unlock level and a rewarded obstacle ad is
        /// available; below that level the ads controller is not queried.
        /// </summary>
        public bool CheckAdAvailability()
        {
        	bool result = false;

            if (GameState.Get().actualLevel >= AlgorithmHolder.GetUnlockLevelForAd())
                if (AdsController.instance.IsAdAvailable(AdsController.AdType.rewarded_ad_obstacle, false))
            	result = true;

            return result;
        }
    }
}
