/*
 * Tracks one timed offer by pairing a saved CachedData record (tree code, ID, decision point, end
 * time, completion flags) with a DeltaCampaignParamData built from its ImageMessage parameters
 * when OnDeltaConfigDownloaded runs. Until then IsInitialized is false, so IsRunning returns false
 * and OnUpdate does nothing. Afterwards each OnUpdate either starts a waiting offer once its
 * window opens, or counts down a running one: it raises onTimedOfferTick with the seconds left and
 * marks the offer Done when time runs out. CachedData converts to and from a '#'-separated string,
 * and TimeOffersController supplies the offer list and receives count and no-conversion
 * notifications.
 */
using System;
using Facebook.Unity;
using DeltaDNA;
using System.Collections.Generic;

public class TimeOffer {

	/// <summary>
	/// Per-offer progress kept across saves; endTime is the server-clock second at which a running
	/// offer ends, -1 meaning no run has been started yet.
	/// </summary>
	public class CachedData {
		public readonly int ID = -1;
		public readonly string decisionPoint;
		public readonly string treeCode;
		public bool doneCoverted;
		public bool doneNotConverted;
		public int endTime = -1;
		public int repeatCounter = -1;
		/// <summary>
		/// The initializer value never survives, because the constructor always assigns this field
		/// and its parameter defaults to -1.
		/// </summary>
		public int startTimeMin = 1;

		public CachedData (string treeCode, int ID, string decisionPoint, int endTime = -1, int repeatCounter = -1, bool doneCoverted = false, bool doneNotConverted = false, int startTimeMin = -1) {
			this.ID = ID;
			this.decisionPoint = decisionPoint;
			this.endTime = endTime;
			this.repeatCounter = repeatCounter;
			this.treeCode = treeCode;
			this.doneCoverted = doneCoverted;
			this.doneNotConverted = doneNotConverted;
			this.startTimeMin = startTimeMin;
		}

		/// <summary>
		/// Field positions in the '#'-separated text; ToString writes and Parse reads in exactly
		/// this order.
		/// </summary>
		enum INDEX {
			TREE_CODE,
			ID,
			DECISION_POINT,
			END_TIME,
			REPEAT_COUNTER,
			DONE_CONVERTED,
			DONE_NOT_CONVERTED,
			START_TIME_MIN,
		}

		/// <summary>
		/// Returns null for null or empty text or fewer than eight fields, and ignores extra
		/// fields. Flags are stored as 1/0, so "T#3#dp#1700#-1#0#1#-1" gives ID 3, endTime 1700 and
		/// doneNotConverted true. A non-integer in any numeric field makes int.Parse throw, and
		/// this method does not catch it.
		/// </summary>
		public static CachedData Parse (String data) {
			if (string.IsNullOrEmpty(data)) {
				return null;
			}

			string[] split = data.Split(new char[] { '#' });
			if (split.Length < 8) {
				return null;
			}

			return new CachedData(split[(int)INDEX.TREE_CODE], int.Parse(split[(int)INDEX.ID]), split[(int)INDEX.DECISION_POINT], int.Parse(split[(int)INDEX.END_TIME]), int.Parse(split[(int)INDEX.REPEAT_COUNTER]), int.Parse(split[(int)INDEX.DONE_CONVERTED]) == 1, int.Parse(split[(int)INDEX.DONE_NOT_CONVERTED]) == 1, int.Parse(split[(int)INDEX.START_TIME_MIN]));
		}

		/// <summary>
		/// treeCode and decisionPoint must not contain '#', or Parse reads the fields shifted.
		/// </summary>
		public override string ToString() {
			return string.Format("{0}#{1}#{2}#{3}#{4}#{5}#{6}#{7}", treeCode, ID, decisionPoint, endTime, repeatCounter, doneCoverted ? 1 : 0, doneNotConverted ? 1 : 0, startTimeMin);
		}

	}

	private CachedData cachedData;
	/// <summary>
	/// Null until OnDeltaConfigDownloaded, so getters below fall back to empty or false before the
	/// download.
	/// </summary>
	private DeltaCampaignParamData deltaData;

	public ImageMessage imageMessage;
	public UnityEngine.Sprite badge;

	public bool DeltaConfigDownloaded;

	public delegate void OnTimedOfferTick(TimeOffer timedOffer, float timeleft);

	/// <summary>
	/// Static, so one subscriber hears every offer and must compare the passed offer itself.
	/// </summary>
	public static event OnTimedOfferTick onTimedOfferTick;

	public delegate void OnTimedOfferDestroy(TimeOffer timeOffer);

	public static event OnTimedOfferDestroy onTimedOfferDestroy;

	public TimeOffer (CachedData cachedData) {
		this.cachedData = cachedData;
	}

	/// <summary>
	/// A fresh offer has endTime and repeatCounter -1 and neither completion flag, so Initlialize
	/// will set a new end time.
	/// </summary>
	public TimeOffer (string treeCode, int ID, string decisionPoint) {
		cachedData = new CachedData(treeCode, ID, decisionPoint);
	}

	public string GetTreeCode () {
		return cachedData.treeCode;
	}

	public string GetDecisionPoint () {
		return cachedData.decisionPoint;
	}

	public int GetID () {
		return cachedData.ID;
	}

	public string GetBadgeDecisionPoint () {
		if (deltaData == null) {
			return string.Empty;
		}

		return deltaData.badgeDecisionPoint;
	}

	public string GetProductID () {
		return deltaData == null ? string.Empty : deltaData.iapProduct;
	}

	/// <summary>
	/// Converted means the bought product id equals this offer's configured iapProduct; before the
	/// download nothing counts as converted.
	/// </summary>
	public bool IsConverted (string productId) {
		if (deltaData == null) {
			return false;
		}

		return productId == deltaData.iapProduct;
	}

	/// <summary>
	/// Tree code "tree" with ID 3 gives "tree_3"; the badge controller stores and matches this key.
	/// </summary>
	public string GetKey () {
		return string.Format("{0}_{1}", GetTreeCode(), GetID());
	}

	public void SetDoneConverted () {
		cachedData.doneCoverted = true;
	}

	/// <summary>
	/// Needs deltaData, so it is only valid after the download. Saving the current window's
	/// startTimeMin lets IsRunning tell a later RepeatInTime window from the one that just ended,
	/// and resetting endTime to -1 makes the next Initlialize start a new run.
	/// </summary>
	public void SetDoneNotConverted () {
		cachedData.doneNotConverted = true;
		cachedData.startTimeMin = deltaData.startTimeMin;
		cachedData.endTime = -1;
	}

	/// <summary>
	/// Running needs initialization, state Running, no purchase and no done-not-converted mark. For
	/// RepeatInTime the mark only counts while its saved startTimeMin equals the current window's
	/// start, so when SetUpData moves to a new weekly window the offer becomes runnable again.
	/// </summary>
	public bool IsRunning() {
		bool notNotConverted = cachedData.doneNotConverted;
		if (IsInitialized() && deltaData.timedOfferType == DeltaCampaignParamData.Type.RepeatInTime) {
			notNotConverted = notNotConverted && cachedData.startTimeMin == deltaData.startTimeMin; 
		}
		return IsInitialized() && deltaData.state == DeltaCampaignParamData.State.Running && !cachedData.doneCoverted && !notNotConverted;
	}

	/// <summary>
	/// Closes every other offer message that is showing before showing this one; imageMessage must
	/// be set. Ready resources raise the received-resources callback directly, otherwise a fetch is
	/// started.
	/// </summary>
	public void LoadResourcesIfNotLoadedAndShowImageMessage () {
		CloseAllShowed();

		if (imageMessage.IsReady()) {
			imageMessage.InvokeOnDidReceiveResources();
		} else {
			imageMessage.FetchResources();
		}
	}

	/// <summary>
	/// Walks every offer in TimeOffersController and dismisses only those whose message is
	/// currently showing.
	/// </summary>
	public static void CloseAllShowed () {
		IEnumerator<KeyValuePair<string, TimeOffer>> enumerator = TimeOffersController.Instance.GetTimedOffers().GetEnumerator();

		while (enumerator.MoveNext()) {
			if (enumerator.Current.Value.imageMessage != null && enumerator.Current.Value.imageMessage.IsShowing()) {
				enumerator.Current.Value.imageMessage.CloseWithDissmisBehaviour();
			}
		}
	}

	public bool IsInitialized() {
		return cachedData != null && deltaData != null && DeltaConfigDownloaded;
	}

	/// <summary>
	/// imageMessage must already hold the downloaded Parameters. Initlialize runs before the flag
	/// is set, so IsInitialized only turns true once state and endTime are decided.
	/// </summary>
	public void OnDeltaConfigDownloaded () {
		deltaData = new DeltaCampaignParamData(imageMessage.Parameters);
		UnityEngine.Debug.LogError(string.Format("Success downloaded from delta: treeCode: {0}, decisionPoint: {1}, ID: {2}", GetTreeCode(), GetDecisionPoint(), cachedData.ID));
		deltaData.Initlialize(cachedData);
		DeltaConfigDownloaded = true;
	}

	/// <summary>
	/// Meant to be called repeatedly by the owner. timeLeft is the server seconds until endTime:
	/// endTime 1000 at server time 940 ticks 60. A tick fires at 0 or more and failure at 0 or
	/// less, so at exactly 0 both happen in one call.
	/// </summary>
	public void OnUpdate () {
		if (IsInitialized()) {
			if (deltaData.state == DeltaCampaignParamData.State.Running) {
				float timeLeft = cachedData.endTime - (int)ServerTime.getTime();
				if (timeLeft >= 0 && onTimedOfferTick != null) {
					onTimedOfferTick(this, timeLeft);
				}

				if (timeLeft <= 0) {
					GoToFailureNode();
				}
			} else if (deltaData.state == DeltaCampaignParamData.State.WaitingForStart && deltaData.CanStartOffer()) {
				deltaData.Initlialize(cachedData);
				TimeOffersController.Instance.InvokeOnTimedOffersCountUpdated();
			}
		}
	}

	/// <summary>
	/// Done makes IsRunning false and stops the ticking branch of OnUpdate; the controller gets the
	/// tree code for its no-conversion handling.
	/// </summary>
	private void GoToFailureNode () {
		deltaData.state = DeltaCampaignParamData.State.Done;
		TimeOffersController.Instance.OnNoConversionEvent(GetTreeCode());
	}

	public void OnDestroy () {
		if (onTimedOfferDestroy != null) {
			onTimedOfferDestroy(this);
		}		
	}

	public override string ToString() {
		return string.Format("{0}", cachedData.ToString());
	}

	#region Option Getters

	/// <summary>
	/// Campaign settings read from the parameter dictionary plus the start rules: Immediately can
	/// always start, StartTime starts inside [startTimeMin, startTimeMax] on the server clock, and
	/// RepeatInTime recomputes that window from weekly day, hour and minute bounds each time
	/// Initlialize runs.
	/// </summary>
	public class DeltaCampaignParamData {

		public enum Type {
			StartTime,
			Immediately,
			RepeatInTime
		}

		public enum State {
			Running,
			WaitingForStart,
			Done
		}

		private readonly string BADGE_DECISION_POINT_TAG = "badgeDecisionPoint"; 		// string						
		private readonly string START_TIME_MIN_TAG = "startTimeMin";					// unix_timestamp
		private readonly string START_TIME_MAX_TAG = "startTimeMax";
		private readonly string DURATION_TAG = "campaignDuration";						// seconds
		private readonly string REPEAT_TOTAL_TAG = "campaignRepeatTotal";				// integer
		private readonly string COOLDOWN_TAG = "campaignCooldown";						// unix_timestamp
		private readonly string START_DAY_OF_WEEK_MIN_TAG = "startDayOfWeekMin";		// 0 - 6 in USA
		private readonly string START_DAY_OF_WEEK_MAX_TAG = "startDayOfWeekMax";		// 0 - 6 in USA
		private readonly string START_HOUR_MIN_TAG = "startHourMin"; 					// 0 - 23 hourOfDay
		private readonly string START_HOUR_MAX_TAG = "startHourMax";					// 0 - 23 hourOfDay
		private readonly string START_MINUTES_MIN_TAG = "startMinutesMin";				// 0 - 59
		private readonly string START_MINUTES_MAX_TAG = "startMinutesMax";				// 0 - 59
		private readonly string IAP_PRODUCT_TAG = "iapProduct"; 						// string
		private readonly string TIMED_OFFER_TYPE_TAG = "timedOfferType"; 				// string enum


		public string badgeDecisionPoint;			
		/// <summary>
		/// -1 marks an unset bound; keys missing from the parameters leave these initial values.
		/// </summary>
		public int startTimeMin = -1;
		public int startTimeMax = -1;
		public int duration;
		public int repeatTotal;
		public int cooldown;
		public int startDayOfWeekMin = -1;
		public int startDayOfWeekMax = -1;
		public int startHourMin = -1;
		public int startHourMax = -1;
		public int startMinutesMin;
		public int startMinutesMax;
		public string iapProduct; 	
		/// <summary>
		/// Stays Immediately when the type key is missing or not a member name; every instance
		/// starts out WaitingForStart.
		/// </summary>
		public Type timedOfferType = Type.Immediately;
		public State state = State.WaitingForStart;

		private int currentMinutes;
		private const int DAYS_IN_WEEK = 7;
		private int currentDayOfWeek = -1;
		private int currentHour = -1;
		private int currentStartTimedOfferTime = -1;

		public DeltaCampaignParamData () {}

		/// <summary>
		/// Only keys that are present are read. int.TryParse writes 0 when it fails, so a present
		/// but non-numeric startTimeMin becomes 0 rather than staying -1. Enum.Parse here matches
		/// case exactly; an unknown name is logged and the type stays Immediately.
		/// </summary>
		public DeltaCampaignParamData (Dictionary<string, object> Parameters) {
			if (Parameters.ContainsKey(BADGE_DECISION_POINT_TAG)) {
				badgeDecisionPoint = Parameters[BADGE_DECISION_POINT_TAG].ToString();
			}

			if (Parameters.ContainsKey(IAP_PRODUCT_TAG)) {
				iapProduct = Parameters[IAP_PRODUCT_TAG].ToString();
			}

			if (Parameters.ContainsKey(START_TIME_MIN_TAG)) {
				int.TryParse(Parameters[START_TIME_MIN_TAG].ToString(), out startTimeMin);
			}

			if (Parameters.ContainsKey(START_TIME_MAX_TAG)) {
				int.TryParse(Parameters[START_TIME_MAX_TAG].ToString(), out startTimeMax);
			}

			if (Parameters.ContainsKey(DURATION_TAG)) {
				int.TryParse(Parameters[DURATION_TAG].ToString(), out duration);
			}

			if (Parameters.ContainsKey(REPEAT_TOTAL_TAG)) {
				int.TryParse(Parameters[REPEAT_TOTAL_TAG].ToString(), out repeatTotal);
			}

			if (Parameters.ContainsKey(COOLDOWN_TAG)) {
				int.TryParse(Parameters[COOLDOWN_TAG].ToString(), out cooldown);
			}

			if (Parameters.ContainsKey(START_DAY_OF_WEEK_MIN_TAG)) {
				int.TryParse(Parameters[START_DAY_OF_WEEK_MIN_TAG].ToString(), out startDayOfWeekMin);
			}

			if (Parameters.ContainsKey(START_DAY_OF_WEEK_MAX_TAG)) {
				int.TryParse(Parameters[START_DAY_OF_WEEK_MAX_TAG].ToString(), out startDayOfWeekMax);
			}

			if (Parameters.ContainsKey(START_HOUR_MIN_TAG)) {
				int.TryParse(Parameters[START_HOUR_MIN_TAG].ToString(), out startHourMin);
			}

			if (Parameters.ContainsKey(START_HOUR_MAX_TAG)) {
				int.TryParse(Parameters[START_HOUR_MAX_TAG].ToString(), out startHourMax);
			}

			if (Parameters.ContainsKey(START_MINUTES_MIN_TAG)) {
				int.TryParse(Parameters[START_MINUTES_MIN_TAG].ToString(), out startMinutesMin);
			}

			if (Parameters.ContainsKey(START_MINUTES_MAX_TAG)) {
				int.TryParse(Parameters[START_MINUTES_MAX_TAG].ToString(), out startMinutesMax);
			}

			if (Parameters.ContainsKey(TIMED_OFFER_TYPE_TAG)) {
				string value = Parameters[TIMED_OFFER_TYPE_TAG].ToString();
				try {
					timedOfferType = (Type)Enum.Parse(typeof(Type), value);
				} catch (Exception e) {
					UnityEngine.Debug.LogError(string.Format("Error parsing timed offer type enum: {0} with exception: {1}", value, e.Message));
				}
			}
		}

		/// <summary>
		/// Builds four local-time windows from the next min day/hour/minute: that start moved back
		/// two weeks, back one week, unmoved, and forward one week, each ending at the next max
		/// day/hour/minute on or after its start. With min Thursday (4) 10:40, max Friday (5) 10:40
		/// and now Friday 09:00, the unmoved start is next Thursday and the one-week-back window,
		/// yesterday 10:40 to today 10:40, contains now.
		/// </summary>
		private KeyValuePair<DateTime, DateTime> GetIntervals () {
			List<KeyValuePair<DateTime, DateTime>> timeIntervals = new List<KeyValuePair<DateTime, DateTime>>();
			DateTime closestToNowIntervalStart = GetClosestTimeByDayOfWeekAndHour(DateTime.Now, startDayOfWeekMin, startHourMin, startMinutesMin);

			DateTime previousIntervalStart = closestToNowIntervalStart.AddDays(-DAYS_IN_WEEK * 2);// two weeks ago
			timeIntervals.Add(new KeyValuePair<DateTime, DateTime>(previousIntervalStart, GetClosestTimeByDayOfWeekAndHour(previousIntervalStart, startDayOfWeekMax, startHourMax, startMinutesMax)));

			DateTime previousIntervalStartCopy = closestToNowIntervalStart.AddDays(-DAYS_IN_WEEK);// one week ago
			timeIntervals.Add(new KeyValuePair<DateTime, DateTime>(previousIntervalStartCopy, GetClosestTimeByDayOfWeekAndHour(previousIntervalStartCopy, startDayOfWeekMax, startHourMax, startMinutesMax)));

			timeIntervals.Add(new KeyValuePair<DateTime, DateTime>(closestToNowIntervalStart, GetClosestTimeByDayOfWeekAndHour(closestToNowIntervalStart, startDayOfWeekMax, startHourMax, startMinutesMax)));

			DateTime nextIntervalStart = closestToNowIntervalStart.AddDays(DAYS_IN_WEEK);// one week
			KeyValuePair<DateTime, DateTime> nextInterval = new KeyValuePair<DateTime, DateTime>(nextIntervalStart, GetClosestTimeByDayOfWeekAndHour(nextIntervalStart, startDayOfWeekMax, startHourMax, startMinutesMax));
			timeIntervals.Add(nextInterval);

			DateTime now = DateTime.Now;
			// Windows are checked oldest first, so the first match is the earliest one that is
			// open now or still ahead; the result is converted to UTC, and (MinValue, MinValue)
			// means none matched.
			for (int i = 0; i < timeIntervals.Count; i++) {
				if (timeIntervals[i].Key <= now && now <= timeIntervals[i].Value) {
					DateTime utcStart = TimeZoneInfo.ConvertTimeToUtc(timeIntervals[i].Key);
					DateTime utcEnd = TimeZoneInfo.ConvertTimeToUtc(timeIntervals[i].Value);
					return new KeyValuePair<DateTime, DateTime>(utcStart, utcEnd);
				}

				if (timeIntervals[i].Key >= now && timeIntervals[i].Value >= now) {
					DateTime utcStart = TimeZoneInfo.ConvertTimeToUtc(timeIntervals[i].Key);
					DateTime utcEnd = TimeZoneInfo.ConvertTimeToUtc(timeIntervals[i].Value);
					return new KeyValuePair<DateTime, DateTime>(utcStart, utcEnd);
				}
			}

			return new KeyValuePair<DateTime, DateTime>(DateTime.MinValue, DateTime.MinValue);
		}

		/// <summary>
		/// For RepeatInTime, replaces startTimeMin and startTimeMax with the current or next weekly
		/// window converted by ServerTime.UnixTime; for StartTime it only records the configured
		/// start; Immediately changes nothing.
		/// </summary>
		private void SetUpData () {
			if (timedOfferType == DeltaCampaignParamData.Type.RepeatInTime){
				DateTime now = DateTime.Now;
				currentDayOfWeek = (int)now.DayOfWeek;
				currentHour = now.Hour;
				currentMinutes = now.Minute;

				KeyValuePair<DateTime, DateTime> pair = GetIntervals();

				DateTime start = pair.Key;
				DateTime end = pair.Value;
				currentStartTimedOfferTime = startTimeMin = (int)ServerTime.UnixTime(start, 0);
				startTimeMax = (int)ServerTime.UnixTime(end, 0);
			} else if (timedOfferType == Type.StartTime) {
				currentStartTimedOfferTime = startTimeMin;
			}
		}

		/// <summary>
		/// Uses the base date at the given hour and minute, then steps forward a day at a time
		/// until the weekday matches, giving a time 0 to 6 days ahead. hour must be 0-23 and
		/// minutes 0-59, or the DateTime constructor throws; a dayOfWeek outside 0-6 never matches,
		/// so the loop returns the base plus ten days.
		/// </summary>
		private DateTime GetClosestTimeByDayOfWeekAndHour (DateTime nowLocal, int dayOfWeek, int hour, int minutes) {
			DateTime dayTime = new DateTime(nowLocal.Year, nowLocal.Month, nowLocal.Day, hour, minutes, 0, DateTimeKind.Local);

			for (int i = 0; i < DAYS_IN_WEEK + 3; i++) {
				if ((int)dayTime.DayOfWeek == dayOfWeek) {
					break;
				}

				dayTime = dayTime.AddDays(1);
			}

			return dayTime;
		}

		/// <summary>
		/// The window is inclusive: with min 100 and max 200, server time 200 may start but 201 may
		/// not. With max left at -1, no time falls inside the window.
		/// </summary>
		public bool CanStartOffer () {
			if (timedOfferType == Type.StartTime || timedOfferType == Type.RepeatInTime) {
				int now = (int)ServerTime.getTime();

				return startTimeMin <= now && now <= startTimeMax;
			}

			return true;
		}

		/// <summary>
		/// Recomputes the window first. The offer runs if the window is open now or an end time was
		/// already saved, so a restored run resumes even outside its window. A new run ends at
		/// server time plus duration, e.g. 1000 + 1800 = 2800; a saved endTime is kept.
		/// </summary>
		public void Initlialize (CachedData cachedData) {
			SetUpData();

			if (CanStartOffer() || cachedData.endTime > 0) {
				if (cachedData.endTime == -1) {
					cachedData.endTime = (int)ServerTime.getTime() + duration;
				}
				state = State.Running;
			} else if(cachedData.endTime == -1) {
				state = State.WaitingForStart;
			}
		}

	}

	#endregion

	/// <summary>
	/// Builds settings from values in code rather than downloaded parameters: ID 3 gets a
	/// RepeatInTime schedule, IDs 1 and 4 get a badge decision point, ID 1 a 127-second duration,
	/// and other IDs 60 seconds with product coin_&lt;ID&gt;.
	/// </summary>
	private DeltaCampaignParamData GetMockedDeltaCampaignParamData (int ID) {
		int DURATION = 60;
		string BADGE_DP = string.Empty;

		if (ID == 1) {
			BADGE_DP = "custom_store_offer_1";
			DURATION = 127;
		}

		if (ID == 4) {
			BADGE_DP = "custom_store_offer_1";
		}


		if (ID == 3) {
			return new DeltaCampaignParamData{ 
				duration = 1800, 
				iapProduct = "coin_3",
				timedOfferType = DeltaCampaignParamData.Type.RepeatInTime,
				startDayOfWeekMin = 4,
				startDayOfWeekMax = 5,
				startHourMin = 10,
				startHourMax = 10,

				startMinutesMin = 40,
				startMinutesMax = 40,

				startTimeMin = 1543337220,
				startTimeMax = 1543337700
			};

		}

		return new DeltaCampaignParamData{ duration = DURATION, iapProduct = string.Format("coin_{0}", ID), badgeDecisionPoint = BADGE_DP };
	}
}
