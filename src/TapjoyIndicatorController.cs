/*
 * Writes offerwall debug strings into a serialized Text field; the connected and not-connected
 * colours default to green and red.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapjoyIndicatorController : MonoBehaviour {
    public TapjoyIndicatorController() {}

    [SerializeField] Text offerwallDebug;
    [SerializeField] Color colorTapjoyConnected = Color.green;
    [SerializeField] Color colorTapjoyNotConnected = Color.red;

    public void SetOfferwalldebugText(string debugText) {
        offerwallDebug.text = debugText;
    }
}
