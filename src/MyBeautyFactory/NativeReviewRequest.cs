using System;
using System.Globalization;
using UnityEngine;

namespace MyBeautyFactory
{
    /// <summary>
    /// The platform's in-app review prompt. There is no store here: a request is counted in
    /// PlayerPrefs with its time and written to the log, and no prompt is shown.
    /// </summary>
    public static class NativeReviewRequest
    {
        private const string REVIEW_REQUEST_COUNT = "NATIVE_REVIEW_REQUEST_COUNT";

        private const string REVIEW_REQUEST_LAST_TIME = "NATIVE_REVIEW_REQUEST_LAST_TIME";

        public static void RequestReview()
        {
            int count = PlayerPrefs.GetInt(REVIEW_REQUEST_COUNT, 0) + 1;
            PlayerPrefs.SetInt(REVIEW_REQUEST_COUNT, count);
            PlayerPrefs.SetString(REVIEW_REQUEST_LAST_TIME, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
            Debug.Log("Native review requested (request " + count + "); there is no store here, no prompt is shown");
        }
    }
}
