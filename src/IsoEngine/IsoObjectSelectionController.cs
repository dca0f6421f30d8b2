using UnityEngine;

namespace IsoEngine
{
    /// <summary>
    /// Shows or hides the selection marker of a map object (its child objects listed in
    /// selectionObjects); the marker starts hidden.
    /// </summary>
    public class IsoObjectSelectionController : MonoBehaviour
    {
        [SerializeField] private GameObject[] selectionObjects = new GameObject[0];

        private bool selectionActive;

        private void Awake()
        {
            Apply();
        }

        public void SetSelectionActive(bool active)
        {
            selectionActive = active;
            Apply();
        }

        private void Apply()
        {
            if (selectionObjects == null)
            {
                return;
            }
            foreach (GameObject selectionObject in selectionObjects)
            {
                if (selectionObject != null)
                {
                    selectionObject.SetActive(selectionActive);
                }
            }
        }
    }
}
