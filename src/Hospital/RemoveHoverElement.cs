/*
 * Drives one obstacle-removal button in the hover panel and tells a tap from a hold. OnPointerDown
 * starts a 0.2-second coroutine. If the pointer comes up first, OnPointerUp cancels it and removes
 * the decoration at once. Otherwise the coroutine spawns a draggable miniature under the cursor
 * and hides this button's image, counter and ad badge. pressedElementCoroutine is the shared flag:
 * non-null means the delay is still running. The miniature's end callback calls ShowImage to bring
 * the button back.
 */
using MyBeautyFactory;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hospital
{
	public class RemoveHoverElement : BaseHoverElement, IPointerUpHandler
    {
        private RemovableDecoration removableObject;

        [SerializeField] private Image toolImage;


        [SerializeField] private GameObject amountIndicator;
        [SerializeField] private TextMeshProUGUI amountText;

        [SerializeField] private Image adBadge;
        
        ObstacleType toolType;

        /// <summary>
        /// Selects the ad sprite and badge instead of the owned-tool counter, and is passed both to
        /// Remove and to the miniature.
        /// </summary>
        private bool isAdAvailable = false;

        private Coroutine pressedElementCoroutine = null;
        
        const float SHOW_DRAGGABLE_MINIATURE_TIME = .2f;

        public void Initialize(RemovableDecoration removableObject, GameObject prefab, ObstacleType toolType, bool isAdAvailable)
        {
            pref = prefab;
            this.removableObject = removableObject;
            neededIndicator.SetActive(false);

            MedicineRef medicineRef = SpecialItemsHelper.GetObstacleRemovalTool(toolType); 
            
            toolImage.sprite = isAdAvailable?ResourcesHolder.Get().RemoveForAdSprite : ResourcesHolder.Get().GetSpriteForCure(SpecialItemsHelper.GetObstacleRemovalTool(toolType));

            this.isAdAvailable = isAdAvailable;
            this.toolType = toolType;
            
            ShowImage();

            base.Initialize(prefab,null,false);
        }

        void InstantiateTool()
        {
            UpdateBadgeVisibility();

            toolImage.enabled = false;
            amountIndicator.SetActive(false);
            adBadge.enabled = false;

            var medicine = Instantiate(pref);

            var mTransform = medicine.transform;
            mTransform.position = Input.mousePosition;

            // SetParent keeps the world position, so the cursor placement above survives; the
            // scale is reset afterwards because keeping world scale alters localScale.
            mTransform.SetParent(UIManager.onGetPanelReference(UiPanel.HoversPanel).transform);
            // Last sibling draws the miniature above the other hover elements.
            mTransform.SetAsLastSibling();
            mTransform.localScale = Vector3.one;

            ToolTipData toolTipData = InstantiateToolTipData();

            medicine.GetComponent<ObstacleDraggableMiniature>().Initialize(removableObject, toolType, GetComponent<RectTransform>(), (() =>
            {
                // Restores the button only if a remove hover is still active and this object
                // exists and is active; the gameObject test also fails once Unity has destroyed
                // it.
                if ((RemoveObstacleHover.GetActive() != null) && this.gameObject && this.gameObject.activeSelf)
                {
                    ShowImage();
                }

                ToolTipController.Instance.HideToolTip();
            }),null,isAdAvailable);
            // The explanatory tooltip is shown only in ad mode; the end callback hides it in
            // either case.
            if (isAdAvailable)
            {
                ToolTipController.Instance.ShowToolTip(toolTipData);
            }
        }

        private ToolTipData InstantiateToolTipData()
        {
            ToolTipData _toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale);

            _toolTipData.toolTipType = ToolTipType.PlainTextDescription;
            _toolTipData.ToolTipTitleKey = "REMOVE_OBSTACLE_TITLE";
            _toolTipData.LongTextDescriptionKey = "REMOVE_OBSTACLE_BODY";

            return _toolTipData;
        }


        public void ShowImage()
        {
            toolImage.enabled = true;
            amountIndicator.SetActive(!isAdAvailable);
            adBadge.enabled = isAdAvailable;

            // The count is refreshed even in ad mode, where its indicator stays hidden.
            int amount = GameState.Get().GetCureCount(SpecialItemsHelper.GetObstacleRemovalTool(toolType));

            amountText.text = amount.ToString();
        }

        public Image GetToolImage()
        {
            return toolImage;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            // A second press restarts the hold timer instead of running two timers.
            if (pressedElementCoroutine != null)
            {
                StopCoroutine(pressedElementCoroutine);
                pressedElementCoroutine = null;
                
            }
            pressedElementCoroutine = StartCoroutine(PressedElementCoroutine());
        }

        public IEnumerator PressedElementCoroutine()
        {
            yield return new WaitForSeconds(SHOW_DRAGGABLE_MINIATURE_TIME);
            // Cleared before spawning, so a later pointer-up finds null and does not also remove
            // the decoration.
            pressedElementCoroutine = null;
            InstantiateTool();
        }
        
        public void OnPointerUp(PointerEventData eventData)
        {
            // A running coroutine means the release came within 0.2 seconds, which counts as a
            // tap.
            if (pressedElementCoroutine != null)
            {
                StopCoroutine(pressedElementCoroutine);
                pressedElementCoroutine = null;
                removableObject.Remove(isAdAvailable);
            }
        }
    }
}
