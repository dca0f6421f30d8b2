/*
 * Awake keeps one instance and hooks the placement's static events, and Start makes the first
 * request unless BundleManager turns the feature off. The showWhenReady flag links OpenOfferwall
 * to the later OnContentReady callback.
 */
using TapjoyUnity;
using UnityEngine;

/// <summary>
/// The offerwall of the offer network. Its content is requested at start and again after each
/// showing; opening the offerwall shows the content at once when it is loaded, or as soon as the
/// requested content arrives.
/// </summary>
public class TapjoyManager : MonoBehaviour
{
    private const string OFFERWALL_PLACEMENT = "Offerwall";

    private TJPlacement offerwall;

    /// <summary>
    /// Set when an open finds no loaded content, and cleared on showing, so one open leads to at
    /// most one showing.
    /// </summary>
    private bool showWhenReady;

    public static TapjoyManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Debug.LogWarning("Multiple instances of TapjoyManager were found!");
            // The extra copy leaves before subscribing, so no event is handled twice.
            Destroy(gameObject);
            return;
        }
        Instance = this;
        TJPlacement.OnContentReady += OnContentReady;
        TJPlacement.OnContentDismiss += OnContentDismiss;
    }

    private void Start()
    {
        // With no BundleManager the request still goes out; only an explicit false skips it.
        if (BundleManager.Instance != null && !BundleManager.Instance.TapjoyEnabled())
        {
            return;
        }
        RequestOfferwall();
    }

    private void OnDestroy()
    {
        // The events are static and would otherwise still call this destroyed object.
        TJPlacement.OnContentReady -= OnContentReady;
        TJPlacement.OnContentDismiss -= OnContentDismiss;
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void OpenOfferwall()
    {
        if (offerwall != null && offerwall.IsContentReady())
        {
            showWhenReady = false;
            offerwall.ShowContent();
            return;
        }
        showWhenReady = true;
        RequestOfferwall();
    }

    private void RequestOfferwall()
    {
        if (offerwall == null)
        {
            // Made once and reused, so the comparisons in both callbacks match it.
            offerwall = TJPlacement.CreatePlacement(OFFERWALL_PLACEMENT);
        }
        offerwall.RequestContent();
    }

    private void OnContentReady(TJPlacement placement)
    {
        // The events fire for every placement, so other placements are ignored.
        if (placement == offerwall && showWhenReady)
        {
            showWhenReady = false;
            offerwall.ShowContent();
        }
    }

    private void OnContentDismiss(TJPlacement placement)
    {
        if (placement == offerwall)
        {
            RequestOfferwall();
        }
    }
}
