using UnityEngine;
using UnityEngine.EventSystems;

namespace Hospital
{
    public class PointerDownListener : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
    {
        //Here we create a delegate variable and set it to null initially, this will store the methods we need to call
        private SimpleUI.OnEvent onPointerDown;

        /// <summary>
        /// Does nothing before SetDelegate is called or after ClearDelegate.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            //When the UI element is clicked, if we have populated our delegate
            if (onPointerDown != null)
            {
                //Call the methods stored in our delegate
                onPointerDown();
            }
        }

        //Call this to populate the delegate
        public void SetDelegate(SimpleUI.OnEvent onPointerDown)
        {
            // Replaces any earlier delegate rather than adding to it, so only the last one set is
            // called.
            this.onPointerDown = onPointerDown;
        }

        //Call this to clear the delegate
        public void ClearDelegate()
        {
            onPointerDown = null;
        }
    }
}
