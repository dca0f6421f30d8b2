/*
 * Shows or hides its own GameObject at Start depending on whether BundleManager reports Tapjoy
 * enabled, and opens the Tapjoy offerwall from a button.
 */
using UnityEngine;

public class TapjoyButtonManager : MonoBehaviour {
    public TapjoyButtonManager() {}

    void Start() {   
        // A missing BundleManager instance hides the button, as Tapjoy being disabled does.
        if (BundleManager.Instance != null && BundleManager.Instance.TapjoyEnabled()) {
            SetButtonActive(true);
        }
        else {
            SetButtonActive(false);
        }
    }

    public void SetButtonActive(bool setActive) {
        gameObject.SetActive(setActive);
    }

    public void ButtonOpenTapjoyOfferwall() {
        // Does nothing when no TapjoyManager instance exists.
        if (TapjoyManager.Instance != null) {
            TapjoyManager.Instance.OpenOfferwall();
        }
    }
}
