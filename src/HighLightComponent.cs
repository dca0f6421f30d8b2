/*
 * Shows a colored border around the map object tagged objToHighlightTag after it is selected. It
 * hides the border when a listed panel closes or, if closeOnCameraMove is set, when the camera
 * moves. Selection only records the tag; panel-show events then redraw the border for it, or for a
 * request placed in the static objToHighLighOnPanelShow. Handlers are attached in Start and
 * removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Hospital;
using IsoEngine;
using UnityEngine;

public class HighLightComponent : MonoBehaviour
{
   [SerializeField]
   private float distanceToMoveBorder = 0.5f;
   [SerializeField]
   private string objToHighlightTag;
   [SerializeField]
   private List<UiPanel> panleToCloseHighliteOnClose;
   [SerializeField]
   private bool closeOnCameraMove;

   private RotatableObject objToHighlight;
   private Borders border;
   /// <summary>
   /// True while the border is shifted toward the camera, so ShowBorders applies the shift once and
   /// HideBorder undoes it once.
   /// </summary>
   private bool bordesMoved;

   public static event Action ClearAlllastSelected;

   private string lastSelectetObjTag;
   public static string objToHighLighOnPanelShow = string.Empty;

   /// <summary>
   /// Shared by all instances, so showing any border first hides the last one shown by any
   /// instance.
   /// </summary>
   private static Borders lastShownBorder;

   private void Start()
   {
      UIComponent.OnClose += OnClose;
      UIComponent.OnShow += OnShowPanel;
      NotificationCenter.Instance.ObjectSelected.Notification += onClick;
      BadgeSystem.BadgeController.BadgeClicked += onClick;
      if(closeOnCameraMove)
      {
         BaseCameraController.onCameraMove += HideBorder;
      }
      if(panleToCloseHighliteOnClose == null)
      {
         panleToCloseHighliteOnClose = new List<UiPanel>();
      }
      // These two panels are always added, even on top of inspector entries; a duplicate entry
      // does no harm because the list is only checked with Contains.
      panleToCloseHighliteOnClose.Add(UiPanel.StorageScreen);
      panleToCloseHighliteOnClose.Add(UiPanel.ClientCardNew);

      HighLightComponent.ClearAlllastSelected += ClearLastSelected;
   }

   private void onClick(ObjectEventArgs eventArgs)
   {
      // Each selection clears the record first, so selecting any other object makes the later
      // panel-show check fail.
      lastSelectetObjTag = string.Empty;
      if(eventArgs.obj.Tag == objToHighlightTag)
	  {
         // Only objects that are waiting, working, or locked but already unlockable at the
         // player's current level qualify.
         if(eventArgs.obj.state == RotatableObject.State.waitingForUser ||
            eventArgs.obj.state == RotatableObject.State.working ||
            (eventArgs.obj.state == RotatableObject.State.locked &&
            eventArgs.obj.GetRoomInfo().unlockLVL <= GameState.Get().actualLevel))
         {
            lastSelectetObjTag = eventArgs.obj.Tag;
            // Keeps the first matching object; later clicks update border but not objToHighlight.
            if(objToHighlight == null)
            {
               objToHighlight = eventArgs.obj;
            }
            border = eventArgs.obj.GetBorder();
            // Without camera-move closing, the border is not shown here and waits for a listed
            // panel to open in OnShowPanel.
            if(closeOnCameraMove)
            {
               ShowBorders();
            }
         }
      }
   }
	
   private void ShowBorders()
   {
      if(lastShownBorder != null)
      {
         lastShownBorder.gameObject.SetActive(false);
      }
      // With no selection yet, looks the object up on the map by its tag.
      if(border == null)
      {
         objToHighlight = HospitalAreasMapController.Map.FindRotatableObject(objToHighlightTag);
         border = objToHighlight.GetBorder();
      }
      if(border != null)
      {
         if(border.gameObject != null)
         {
            border.gameObject.SetActive(true);
         }
         if(!bordesMoved)
         {
            bordesMoved = true;
            border.MoveBorderInDirectionOfCamera(distanceToMoveBorder);
         }
         border.SetBorderColor(5, objToHighlight.actualRotation);
         border.gameObject.SetActive(true);
         lastShownBorder = border;
      }
   }

   private void HideBorder()
   {
      if(border != null)
      {
         if(bordesMoved)
         {
            bordesMoved = false;
            border.MoveBorderInDirectionOfCamera(-distanceToMoveBorder);
         }
         border.gameObject.SetActive(false);
      }
   }

   private void OnClose(UiPanel panel)
   {
      if(panleToCloseHighliteOnClose.Contains(panel))
      {
         HideBorder();
      }
   }

   private void OnShowPanel(UiPanel panel)
   {
      if(objToHighLighOnPanelShow == objToHighlightTag)
      {
         objToHighLighOnPanelShow = string.Empty;
         lastSelectetObjTag = string.Empty;
         // Clears every instance's recorded selection so none redraws later from a stale tag.
         ClearAlllastSelected();
         ShowBorders();
      }
      if(lastSelectetObjTag == objToHighlightTag && panleToCloseHighliteOnClose.Contains(panel))
      {
         ShowBorders();
      }
   }

   private void ClearLastSelected()
   {
      lastSelectetObjTag = string.Empty;
   }

   private void OnDestroy()
   {
      UIComponent.OnClose -= OnClose;
      UIComponent.OnShow -= OnShowPanel;
      ClearAlllastSelected -= ClearLastSelected;
      BadgeSystem.BadgeController.BadgeClicked -= onClick;
      NotificationCenter.Instance.ObjectSelected.Notification -= onClick;
      if(closeOnCameraMove)
      {
         BaseCameraController.onCameraMove -= HideBorder;
      }
   }
}
