/*
 * Keeps a UI RectTransform over a fixed world point by recomputing its anchored position each time
 * the main camera moves.
 */
using IsoEngine;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIOnWorldPositionHover : MonoBehaviour 
{
   private RectTransform target;
   private Vector3 worldPosition = new Vector3(0, 0);

   private void Awake()
   {
      target = gameObject.GetComponent<RectTransform>();
   }

   public void Initialize(Vector3 position)
   {
      worldPosition = position;
      // Removing before adding keeps repeated Initialize calls from registering the handler twice;
      // the position updates only on the next camera move.
      ReferenceHolder.Get().engine.MainCamera.OnMove -= SetWorldPosition;
      ReferenceHolder.Get().engine.MainCamera.OnMove += SetWorldPosition;
   }

   private void OnDisable()
   {
      if(ReferenceHolder.Get(true) != null)
      {
         ReferenceHolder.Get().engine.MainCamera.OnMove -= SetWorldPosition;
      }     
   }

   private void SetWorldPosition()
   {
      var canvasScale = UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale;
      Vector2 ViewportPosition = Camera.main.WorldToScreenPoint(worldPosition);
      // Subtracting half the screen size measures from the screen center, and dividing by the
      // canvas scale converts to canvas units: screen x 1200 on a 1920-wide screen at scale 0.5
      // gives (1200-960)/0.5 = 480.
      ViewportPosition.x -= Screen.width/2;
      ViewportPosition.x /= canvasScale.x;
      ViewportPosition.y -= Screen.height/2;
      ViewportPosition.y /= canvasScale.y;
      SetPosition(ViewportPosition);      
   }

   private void SetPosition(Vector2 newPosition)
   {
      target.anchoredPosition = newPosition;
   }
}
