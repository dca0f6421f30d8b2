/*
 * Drives the HUD timed-offer button: it picks one running offer at random from
 * TimeOffersController, shows its badge icon and remaining time, and rotates to another offer
 * after a badge duration counted down in Update. The chosen offer key and seconds left persist
 * through Save and Initlialize as a '#'-separated string, so a restored badge keeps its offer
 * while that offer still runs. Initlialize sets HUDPanel and subscribes to events, and the badge
 * is recomputed whenever the controller reports a count change or the local countdown reaches
 * zero.
 */
using MyBeautyFactory;
using System;
using System.Collections.Generic;
using DeltaDNA;
using Hospital;
using UnityEngine;

public class TimeOfferBadgeController : MonoBehaviour {

	private static TimeOfferBadgeController instance;

	/// <summary>
	/// Set by Awake; returns null with a warning when no controller exists in the scene.
	/// </summary>
	public static TimeOfferBadgeController Instance {
		get {
			if (instance == null) {
				UnityEngine.Debug.LogWarning("There is no TimeOfferBadgeController instance on scene!");
			}
			return instance;
		}
	}

	/// <summary>
	/// Saved badge state: the key from TimeOffer.GetKey and the seconds left before rotation, with
	/// empty and -1 meaning no badge.
	/// </summary>
	public class Data {
		public enum INDEX {
			OFFER_KEY,
			TIME_LEFT,
		}

		public string OfferKey = string.Empty;
		public float timeLeft = -1;

		/// <summary>
		/// Never returns null: missing fields keep their defaults and an unparsable time is logged
		/// and left at -1. "tree_3#12.5" gives key tree_3 and 12.5 seconds.
		/// </summary>
		public static Data Parse(string unparsedData) {
			Data result = new Data();
			if (string.IsNullOrEmpty(unparsedData)) {
				return result;
			}

			string[] split = unparsedData.Split(new char[] { '#' });
			if (split.Length > (int)INDEX.OFFER_KEY) {
				result.OfferKey = split[(int)INDEX.OFFER_KEY];
			}

			if (split.Length > (int)INDEX.TIME_LEFT) {
				try {
					result.timeLeft = float.Parse(split[(int)INDEX.TIME_LEFT]);
				} catch (Exception e) {
					UnityEngine.Debug.LogError(e.Message);
				}
			}

			return result;
		}

		public override string ToString() {
			return string.Format("{0}#{1}", OfferKey, timeLeft);
		}

		/// <summary>
		/// Both checks are false when no key is saved; with a key, time above 0 means still showing
		/// and 0 or less means expired.
		/// </summary>
		public bool IsSetAndPositiveTime() {
			return !string.IsNullOrEmpty(OfferKey) && timeLeft > 0;
		}

		public bool BadgeExpired() {
			return !string.IsNullOrEmpty(OfferKey) && timeLeft <= 0;
		}
	}

	protected Data data = new Data();

	protected TimeOffer currentTimeOffer;
	protected HUDPanelUI HUDPanel;
    [SerializeField]
    private Sprite _fallbackBadge;

	/// <summary>
	/// Static, so downloaded badge sprites keyed by decision point outlive any one controller and
	/// are reused.
	/// </summary>
	protected static Dictionary<string, Sprite> badges = new Dictionary<string, Sprite>();

    private const int BADGE_DURATION_IN_EDITOR = 30; // seconds

	/// <summary>
	/// The last controller to wake becomes the instance, even if another exists.
	/// </summary>
	private void Awake() {
		if (instance != null) {
			UnityEngine.Debug.LogWarning("There are possibly multiple instances of TimeOfferBadgeController on scene!");
		}
		instance = this;
	}

	private int GetBadgeDuration() {
		return BundleManager.GetBadgeRotateDuration();
	}

	/// <summary>
	/// Unbinding before subscribing keeps repeated Initlialize calls from adding the handlers
	/// twice.
	/// </summary>
	public void Initlialize (Save save) {
		HUDPanel = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>();
		ParseData(save);
		UnbindEvents();
		TimeOffersController.Instance.onTimedOffersCountUpdated += Instance_onTimedOffersCountUpdated;
		TimeOffer.onTimedOfferTick += TimeOffer_onTimedOfferTick;
	}

	/// <summary>
	/// The tick event comes from every offer; only the offer currently on the badge updates the HUD
	/// timer.
	/// </summary>
	void TimeOffer_onTimedOfferTick (TimeOffer timedOffer, float timeleft) {
		if (currentTimeOffer != null && currentTimeOffer.GetTreeCode().Equals(timedOffer.GetTreeCode()) 
			&& currentTimeOffer.GetID() == timedOffer.GetID()) {
			HUDPanel.UpdateTimedOfferTime((long)timeleft);
		}
	}

	void Instance_onTimedOffersCountUpdated () {
		UpdateOfferBadge();
	}

	/// <summary>
	/// Counts the badge duration down each frame; crossing 0 picks the next offer once. With no
	/// current offer the button is hidden every frame.
	/// </summary>
	private void Update() {
		if (currentTimeOffer != null) {
			if (data.timeLeft > 0) {
				data.timeLeft -= Time.deltaTime;
				if (data.timeLeft <= 0) {
					Instance_onTimedOffersCountUpdated();
				}
			}
		} else  if (HUDPanel != null){
			HUDPanel.SetTimedOfferButton(false);
		}
	}

	private void ParseData (Save save) {
		data = Data.Parse(save.TimedOfferBadgeData);
	}

	public void Save (Save save) {
		save.TimedOfferBadgeData = data.ToString();
	}
		
	/// <summary>
	/// While visiting, the button is hidden and nothing else changes. A saved badge with time left
	/// keeps its offer and countdown if that offer still runs; if it stopped, another random
	/// running offer gets a fresh duration. After expiry a different offer is preferred unless only
	/// one is running, which is then shown again.
	/// </summary>
	private void UpdateOfferBadge() {
		if (VisitingController.Instance.IsVisiting) {
			if (HUDPanel != null) {
				HUDPanel.SetTimedOfferButton(false);
			}
			return;
		}

		Dictionary<string, TimeOffer> runningOffers = GetRunningOffers();
		if (data.IsSetAndPositiveTime()) {
			TimeOffer offer = GetRunningOfferByKey(data.OfferKey);
			if (offer == null) {
				currentTimeOffer = GetRandomTimeOfferExpect(string.Empty, runningOffers);
				UpdateData();
			} else {
				if (currentTimeOffer == null) {
					currentTimeOffer = offer;
				}
				UpdateData(false);
			}
		} else {
			if (data.BadgeExpired()) {
				if (runningOffers.Count == 1) {
					currentTimeOffer = GetRandomTimeOfferExpect(string.Empty, runningOffers);
				} else {
					currentTimeOffer = GetRandomTimeOfferExpect(data.OfferKey, runningOffers);
				}
			} else {
				currentTimeOffer = GetRandomTimeOfferExpect(string.Empty, runningOffers);
			}

			UpdateData();
		}
	}

	/// <summary>
	/// With no offer the saved data is cleared to empty and -1; setTimeLeft false keeps a restored
	/// countdown instead of restarting it.
	/// </summary>
	private void UpdateData(bool setTimeLeft = true) {
		HUDPanel.SetTimedOfferButton(currentTimeOffer != null);

		if (currentTimeOffer == null) {
			data.OfferKey = string.Empty;
			data.timeLeft = -1;
		} else {
			data.OfferKey = currentTimeOffer.GetKey();

			if (setTimeLeft) {
				data.timeLeft = GetBadgeDuration();
			}

			ShowBadgeForOffer(currentTimeOffer);
		}
	}

	/// <summary>
	/// Icons are cached by the offer's decision point. Without a cached icon or a badge decision
	/// point the fallback sprite is shown; otherwise the image is requested, turned into a
	/// centered-pivot sprite, cached and shown, and an error logs and shows the fallback.
	/// </summary>
	private void ShowBadgeForOffer (TimeOffer offer) {
		TimeOffersController.Instance.SetFirstOffer(offer.GetTreeCode());

		string key = offer.GetDecisionPoint();

		if (badges.ContainsKey(key)) {
			HUDPanel.timed_offerButton.SetButtonIcon(badges[key]);
		} else if (string.IsNullOrEmpty(offer.GetBadgeDecisionPoint())) {
            HUDPanel.timed_offerButton.SetButtonIcon(_fallbackBadge);
        } else {
			AnalyticsController.instance.ReportImageDecisionPoint(
				offer.GetBadgeDecisionPoint(),
				delegate(ImageMessage imageMessage) {
					Texture texture = imageMessage.GetTexture();
					Sprite badge = Sprite.Create((Texture2D)texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
					if (badges.ContainsKey(key)) {
						badges[key] = badge;
					} else {
						badges.Add(key, badge);
					}
					HUDPanel.timed_offerButton.SetButtonIcon(badge);
				}, delegate(Exception ex) {
					UnityEngine.Debug.LogError(ex.Message);
                    HUDPanel.timed_offerButton.SetButtonIcon(_fallbackBadge);
				});
		}
	}

	private Dictionary<string, TimeOffer> GetRunningOffers () {
		Dictionary<string, TimeOffer> runningOffers = new Dictionary<string, TimeOffer>();
		IEnumerator<KeyValuePair<string, TimeOffer>> enumerator = TimeOffersController.Instance.GetTimedOffers().GetEnumerator();

		while (enumerator.MoveNext()) {
			if (enumerator.Current.Value != null && enumerator.Current.Value.IsRunning()) {
				runningOffers.Add(enumerator.Current.Key, enumerator.Current.Value);
			}
		}

		return runningOffers;
	}

	private TimeOffer GetRunningOfferByKey(string key) {
		IEnumerator<KeyValuePair<string, TimeOffer>> enumerator = TimeOffersController.Instance.GetTimedOffers().GetEnumerator();
		while (enumerator.MoveNext()) {
			if (enumerator.Current.Value != null && enumerator.Current.Value.IsRunning() && key.Equals(enumerator.Current.Value.GetKey())) {
				return enumerator.Current.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// Picks uniformly among offers whose key differs from the excluded one; integer Random.Range
	/// excludes its upper bound, so the index is 0 to Count-1. Returns null when nothing remains,
	/// for example when the only running offer is the excluded one.
	/// </summary>
	public TimeOffer GetRandomTimeOfferExpect (string exceptionalTimeOfferKey, Dictionary<string, TimeOffer> timeOffers) {
		List<TimeOffer> runningTimedOffers = new List<TimeOffer>();

		IEnumerator<KeyValuePair<string, TimeOffer>> enumerator = timeOffers.GetEnumerator();
		while (enumerator.MoveNext()) {
			if (!enumerator.Current.Value.GetKey().Equals(exceptionalTimeOfferKey)) {
				runningTimedOffers.Add(enumerator.Current.Value);
			}
		}

		if (runningTimedOffers.Count == 0) {
			return null;
		}

		int randomIndex = UnityEngine.Random.Range(0, runningTimedOffers.Count);
		return runningTimedOffers[randomIndex];
	}

	/// <summary>
	/// Removing a handler that was never added has no effect, so this also works before
	/// Initlialize.
	/// </summary>
	public void UnbindEvents() {
		TimeOffersController.Instance.onTimedOffersCountUpdated -= Instance_onTimedOffersCountUpdated;
		TimeOffer.onTimedOfferTick -= TimeOffer_onTimedOfferTick;
	}

	public void OnDestroy() {
		UnbindEvents();
	}

}
