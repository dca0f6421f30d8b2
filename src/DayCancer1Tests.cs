/*
 * Declares enums and one serializable struct that hold named values only. No methods or shared
 * state appear here, so these types only shape the values that other code passes around. Enum
 * members without explicit values are numbered from zero in declaration order, so inserting or
 * reordering members changes the number behind every later member.
 */
using System;
using UnityEngine;

public enum AdGuyPopupType
{
    Default,
    show,
    claim
}

public enum AnalyticsBuildingAction
{
    Build,
    Stored,
    Restored,
    Upgrade,
    BuildWithDiamonds
}

public enum AnalyticsFunnel
{
    IAPMissingResources,
    IAPMissingDiamonds,
    IAPPopUp,
    IAPVGP,
    Booster,
    VIP,
    BillboardAd,
    Tutorial,
    Level,
    Exp,
    Carousel,
    StarterPack
}

/// <summary>
/// Serializable lets Unity store this struct's fields on assets and components and show them in the
/// Inspector.
/// </summary>
[Serializable]
public struct AudioSetting
{
    public AudioClip clip;

    /// <summary>
    /// Range only limits the Inspector slider to 0 through 1; values set from code are not clamped.
    /// </summary>
    [Range(0f, 1f)]
    public float volume;

    /// <summary>
    /// The Inspector slider spans -3 to 3; code can still assign values outside it.
    /// </summary>
    [Range(-3f, 3f)]
    public float pitch;
}

public enum AvaiablePositions
{
    TOP,
    LEFT,
    RIGTH,
    BOTTOM,
    STARTING,
    ALT_STARTING
}

/// <summary>
/// ToString on a member returns its name exactly as spelled, so renaming a member changes any text
/// built from it.
/// </summary>
public enum DecisionPoint
{
    test,
    game_loaded,
    game_reloaded,
    iap_shop_open,
    missing_resources_closed,
    timed_offer,
    starter_pack,
    rewarded_ad_billboard,
    rewarded_ad_bubbleboy,
    rewarded_ad_dailyquest,
    rewarded_ad_coins,
    hints_config,
    tutorial_config,
    kt_config,
    ad_billboard_config,
    ad_coins_config,
    ad_bubbleboy_config,
    ad_dailyquest_config,
    cancer_day,
    loot_box_config,
    loot_box_open,
    most_popular_config,
    iap_shop_sections_order,
    image,
    gift_config,
    small_talk_config,
    treatment_room_config,
    tip_config,
    badge_config,
    new_save_config,
    calendar_config,
    clients_wave_config,
    fakePatientSpawner,
    miscConfig,
    ad_obstacle_config,
    iap_shop_coins_ad,
    iap_shop_diamonds_ad,
    ad_guy_offer_config,
    timed_offers_carousel_local,
    offers_carousel,
    ad_double_daily_reward_config,
    wave_reward_config,
    premium_huts_config,
    iap_shop_config,
    loading_scene_config,
    locked_features_config,
    concierge_config
}

public enum DeltaDNAEvent
{
    smallTalkStarted,
    smallTalkCompleted,
    chapter,
    decoration,
    treatment,
    specialOfferInGame,
    specialOfferInUx,
    globalEventParticipation,
    speedUp,
    pharmacySell,
    pharmacyBuy,
    resource,
    tankFull,
    storageFull,
    dayCoins,
    dayDiamonds,
    dayXP,
    dayObstacleTools,
    dayStorageTools,
    dayMedicines,
    dayElixirs,
    dayCollectibles,
    dayDecorations,
    premiumCompleted,
    premiumLeft,
    economyEvent,
    waveCompleted,
    waveRewardCollected,
    conciergeRewardCollected,
    concierge_order_placed,
    concierge_order_claimed
}

public enum EconomyItem
{
    enhancement,
    voucher
}
