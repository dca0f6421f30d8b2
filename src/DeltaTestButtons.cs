/*
 * Debug panel that shows DeltaDNA push logs, the advertising ID and the user ID in UI text, and
 * wires buttons to analytics, ad and mail test calls. OnEnable fills the ID fields once, Update
 * refreshes the log text every twelfth frame, and keys 1 and 2 step the time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeltaTestButtons : MonoBehaviour {
	public static string adsLog = "not set";

	public Text adsLogText;
	public Text logText;
	public Text adIDText;
	public Text userIdText;

	private static AdsController.OnAdSuccessLoad cachedSuccessHandler;
	private static AdsController.OnAdFailureLoad cachedFailureHandler;


	void OnEnable() {
		// Without an analytics instance, every text field keeps its previous content.
		if (AnalyticsController.instance) {
			adIDText.text = DeltaDNAController.ADVERTISING_ID;
			// Green when the isAdvertisingId flag is set, red otherwise.
			if (DeltaDNAController.isAdvertisingId) {
				userIdText.color = Color.green;
			} else {
				userIdText.color = Color.red;
			}

			userIdText.text = AnalyticsController.instance.deltaController.GetUSerId();
			Debug.Log("Set delta registration id as: " + AnalyticsController.instance.deltaController.GetUSerId());
			print("Set delta registration id as: " + AnalyticsController.instance.deltaController.GetUSerId());

			logText.text = DeltaDNAController.pushReceiveLog;
		}
	}

	void Update() {
		// Runs only on frames whose count is a multiple of 12, such as 0, 12 and 24; the yellow
		// set here is replaced by red or green within the same pass.
		if ((Time.frameCount % 12) == 0) {
			logText.color = Color.yellow;
			adsLogText.text = DeltaDNAController.pushReceiveLog;
			logText.text = DeltaDNAController.pushOpenedLog;

			// Red when the hint system is enabled, green when it is not.
			if (CampaignConfig.hintSystemEnabled) {
				logText.color = Color.red;
				adsLogText.color = Color.red;
			} else {
				logText.color = Color.green;
				adsLogText.color = Color.green;
			}
		}

		//Zmiana skali czasu
		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			// Each press moves the scale by 0.1, for example from 1.0 to 0.9.
			Time.timeScale -= 0.1f;
		}

		if (Input.GetKeyDown(KeyCode.Alpha2)) {
			Time.timeScale += 0.1f;
		}
	}

	public void ButtonTimed() {
		AnalyticsController.instance.deltaController.TestTimedOffer();
	}

	public void ButtonTest() {
		AnalyticsController.instance.deltaController.TestEngagement();
	}

	public void ButtonGameLoaded() {
		AnalyticsController.instance.ReportException("tst", new System.Exception());
	}

	public void ShowAd() {
		// Both the success and the failure path close the loader; the failure path also logs the
		// message and stack trace.
		AdsController.instance.ShowAd(AdsController.AdType.rewarded_ad_coins, LoaderController.CloseLoader, delegate(System.Exception e) {
			LoaderController.CloseLoader();

			Debug.LogErrorFormat("Message: {0} \n StackTrace: {1}", e.Message, e.StackTrace);
		});
	}

	private string MyEscapeURL(string url) {
		// EscapeURL turns spaces into "+", so they are rewritten as %20 to stay spaces in the
		// mailto subject and body.
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	public void SendDeltaKey() {
		var emailTo = "tester@studio.example";
		var emailSubject = MyEscapeURL("MH Test support");
		// The body joins the received and opened push logs with a newline between them.
		var emailBody = MyEscapeURL(DeltaDNAController.pushReceiveLog + " \n" + DeltaDNAController.pushOpenedLog);
		Application.OpenURL("mailto:" + emailTo + "?subject=" + emailSubject + "&body=" + emailBody);
	}
}
