/*
 * Runs a paged screen of the timed offers that are currently running. UpdateData collects the tags
 * of running offers into a linked list and makes the first one current. SetUpPopup then builds
 * screen data with next and previous callbacks for the neighbouring tags, hands it to the
 * controller and binds the static tick and destroy events and the current offer's dismiss event.
 * Arrow clicks change the current tag, rebuild the popup and report a funnel event. A change in
 * the timed offer count rebuilds the list and exits if it is empty; Exit removes every
 * subscription and closes the panel.
 */
using System.Collections.Generic;

using DeltaDNA;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class DDNAOffersScreenInitializer : UIInitializer
    {
        [SerializeField]
        private DDNAOffersScreenController ddnaOffersController;

        protected string _currentOfferTag;

        /// <summary>
        /// Setting the tag also fetches the matching TimeOffer, which keeps the two fields paired.
        /// Writing _currentOfferTag directly would leave currentTimeOffer pointing at the old
        /// offer.
        /// </summary>
        private string currentOfferTag
        {
            get
            {
                return _currentOfferTag;
            }
            set
            {
                currentTimeOffer
                    = TimeOffersController.Instance.GetTimedOffer(value);

                _currentOfferTag = value;
            }
        }

        protected TimeOffer currentTimeOffer;

        /// <summary>
        /// Running offer tags in the order the controller enumerates them; this order sets page
        /// indexes and which tags are next and previous.
        /// </summary>
        private LinkedList<string> offersTags = new LinkedList<string>();


        public override void Open()
        {
            UpdateData();

            // If no offer is running, nothing is shown and no event is subscribed.
            if (offersTags.Count > 0)
            {
                SetUpPopup();
                // True reports the offer's badge decision point as the source; arrow navigation
                // passes false and reports "arrow".
                ReportDDNAImageOpen(true);
                // Removing before adding leaves exactly one subscription when Open runs again
                // while already subscribed.
                TimeOffersController.Instance.onTimedOffersCountUpdated -= Instance_onTimedOffersCountUpdated;
                TimeOffersController.Instance.onTimedOffersCountUpdated += Instance_onTimedOffersCountUpdated;

                UIManager.onShowPanel(UiPanel.DDNAScreen);
            }
        }

        /// <summary>
        /// Sends a carousel funnel step with the current offer's product ID. Nothing is sent when
        /// no offer is current.
        /// </summary>
        private void ReportDDNAImageOpen(bool fromBadge)
        {
            if (currentTimeOffer != null)
            {
                AnalyticsController.instance.ReportFunnel(
                    AnalyticsFunnel.Carousel.ToString(),
                    0,
                    FunnelStepIAPCarousel.CarouselOfferOpen.ToString(),
                    new Dictionary<string, object>()
                    {
                    { "productID", currentTimeOffer.GetProductID() },
                    { "carouselBadge", fromBadge ? currentTimeOffer.GetBadgeDecisionPoint() : "arrow" }
                    });
            }
        }

        private void Instance_onTimedOffersCountUpdated()
        {
            UpdateOffers();
        }

        private void UpdateData()
        {
            // Rebuilt from scratch on every call, so offers that stopped running drop out.
            offersTags.Clear();

            var timeOffers = TimeOffersController.Instance.GetTimedOffers();

            foreach (var pair in timeOffers)
            {
                if (pair.Value != null &&
                    pair.Value.IsRunning())
                {
                    offersTags.AddLast(pair.Key);
                }
            }

            var first = offersTags.First;
            // An empty list leaves no current tag. Otherwise the current page resets to the first
            // tag, so a rebuild after a count update loses the user's position.
            currentOfferTag = first == null ? null : first.Value;
        }

        /// <summary>
        /// Returns the neighbour tag without wrapping, or null at either end or when there is no
        /// current tag. Example: with tags a, b, c and current c, next gives null and previous
        /// gives b.
        /// </summary>
        private string GetAnotherOffer(bool next = true)
        {
            if (string.IsNullOrEmpty(currentOfferTag))
            {
                return null;
            }

            var node = offersTags.Find(currentOfferTag);
            if (node == null || node.Value == null)
            {
                return null;
            }

            var otherNode = next ? node.Next : node.Previous;
            if (otherNode == null || otherNode.Value == null)
            {
                return null;
            }

            return otherNode.Value;
        }

        /// <summary>
        /// Linear scan for the position of the current tag, or -1 if it is not in the list.
        /// Example: with tags a, b, c and current c, the result is 2.
        /// </summary>
        private int GetIndexOfCurrentTag()
        {
            var index = 0;

            foreach (var offerTag in offersTags)
            {
                if (offerTag == currentOfferTag)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Handles a change in the timed offer count: it re-reads the running offers and redraws
        /// them, or exits when none is left.
        /// </summary>
        private void UpdateOffers()
        {
            UpdateData();

            if (offersTags.Count > 0)
            {
                SetUpPopup();
            }
            else
            {
                Exit();
            }
        }

        private void SetUpPopup()
        {
            // The neighbours are computed once and captured by the lambdas below. Each click
            // rebuilds the data, so the captured tags are fresh on every page.
            var next = GetAnotherOffer();
            var prev = GetAnotherOffer(false);

            // timeLeft is left at 0, so the timer starts from 0 until the first tick for the
            // current offer rewrites its text.
            var data = new DDNAOffersScreenData()
            {
                viewStrategy = new TimedDDNAOffersScreenViewStrategy(),
                totalPagesCount = offersTags.Count,
                currentPageId = GetIndexOfCurrentTag(),
                onCloseButtonClick = () =>
                {
                    Exit();
                },
                onNextOfferButtonClick = string.IsNullOrEmpty(next) ?
                    (UnityAction) null : new UnityAction(() =>
                {
                    // The setter updates currentTimeOffer before the rebuild and the report, so
                    // both use the newly selected offer.
                    currentOfferTag = next;
                    SetUpPopup();
                    ReportDDNAImageOpen(false);
                }),
                onPreviousOfferButtonClick = string.IsNullOrEmpty(prev) ?
                    (UnityAction) null : new UnityAction(() =>
                {
                    currentOfferTag = prev;
                    SetUpPopup();
                    ReportDDNAImageOpen(false);
                })
            };

            ddnaOffersController.Initialize(data);
            // Listeners are bound after the view is filled, so tick handlers find the timer
            // already in place.
            InitCurrentTimedOffer();
        }

        /// <summary>
        /// Loads the current offer's resources and rebinds the listeners. The early returns skip
        /// binding when there is no tag or no offer for it.
        /// </summary>
        private void InitCurrentTimedOffer()
        {
            if (string.IsNullOrEmpty(currentOfferTag))
            {
                return;
            }

            var offer = TimeOffersController.Instance.GetTimedOffer(currentOfferTag);
            if (offer == null)
            {
                return;
            }

            offer.LoadResourcesIfNotLoadedAndShowImageMessage();
            // Unbinding first keeps the static tick and destroy handlers at a single subscription
            // each across repeated navigation.
            UnbindListeners(offer);

            // These static events fire for every offer, so the handlers compare against
            // currentTimeOffer before acting.
            TimeOffer.onTimedOfferTick += OfferToShow_onTimedOfferTick;
            TimeOffer.onTimedOfferDestroy += OfferToShow_onTimedOfferDestroy;

            offer.imageMessage.OnDismiss += OnDismiss;
        }

        /// <summary>
        /// A dismiss with the ID "force_dissmiss" leaves the screen open; any other dismiss closes
        /// it.
        /// </summary>
        private void OnDismiss(ImageMessage.EventArgs obj)
        {
            if (!obj.ID.Equals("force_dissmiss"))
            {
                Exit();
            }
        }

        /// <summary>
        /// When the shown offer is destroyed, it drops the static handlers and closes the offer's
        /// image message. The dismiss handler is removed from the message of whichever offer is
        /// destroyed.
        /// </summary>
        private void OfferToShow_onTimedOfferDestroy(TimeOffer timeOffer)
        {
            if (currentTimeOffer == timeOffer)
            {
                TimeOffer.onTimedOfferTick -= OfferToShow_onTimedOfferTick;
                TimeOffer.onTimedOfferDestroy -= OfferToShow_onTimedOfferDestroy;

                if (timeOffer.imageMessage != null)
                {
                    timeOffer.imageMessage.Close();
                }
            }

            if (timeOffer.imageMessage != null)
            {
                timeOffer.imageMessage.OnDismiss -= OnDismiss;
            }
        }

        private void OfferToShow_onTimedOfferTick(TimeOffer timedOffer, float timeleft)
        {
            if (currentTimeOffer == timedOffer)
            {
                // The cast truncates toward zero, for example 59.7 becomes 59, before formatting.
                ddnaOffersController.GetTimer()
                        .SetText(UIController.GetFormattedShortTime((int)timeleft));
            }
        }

        /// <summary>
        /// Removes the count, tick, destroy and dismiss subscriptions, closes every shown offer
        /// message and then closes the panel.
        /// </summary>
        public override void Exit()
        {
            TimeOffersController.Instance.onTimedOffersCountUpdated -= Instance_onTimedOffersCountUpdated;
            UnbindListeners();
            TimeOffer.CloseAllShowed();
            UIManager.onClosePanel(UiPanel.DDNAScreen);
        }

        /// <summary>
        /// With no argument it looks up the current offer by tag. If there is no current tag or no
        /// such offer, it returns before any unsubscription.
        /// </summary>
        private void UnbindListeners(TimeOffer offer = null)
        {
            if (offer == null)
            {
                if (string.IsNullOrEmpty(currentOfferTag))
                {
                    return;
                }

                offer = TimeOffersController.Instance.GetTimedOffer(currentOfferTag);

                if (offer == null)
                {
                    return;
                }
            }

            if (offer.imageMessage != null)
            {
                offer.imageMessage.OnDismiss -= OnDismiss;
            }

            TimeOffer.onTimedOfferTick -= OfferToShow_onTimedOfferTick;
            TimeOffer.onTimedOfferDestroy -= OfferToShow_onTimedOfferDestroy;
        }
    }
}
