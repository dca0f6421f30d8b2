using UnityEngine;

public class Opener : MonoBehaviour {

    // Show or hide the given object
    public void ToggleVisible(GameObject goToggle) {
        // Uses activeInHierarchy, so an object hidden only by an inactive parent is set active
        // here.
        goToggle.SetActive(!goToggle.activeInHierarchy);
    }

}
