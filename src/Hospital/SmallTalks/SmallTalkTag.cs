namespace Hospital.SmallTalks
{
    /// <summary>
    /// Tags of the small talks in the story data: the general small talk any room may use and
    /// the small talk of each treatment room's staff character. The names are read from the
    /// data, so a value must keep its spelling; None (the default) marks a room without small
    /// talk.
    /// </summary>
    public enum SmallTalkTag
    {
        None,
        Default_small_talk,
        aromatherapy_small_talk,
        hairdresser_small_talk,
        nail_artist_small_talk,
        sauna_small_talk,
        massage_small_talk,
        foot_spa_small_talk,
        facial_care_small_talk,
        waxing_small_talk,
        scrub_peeling_small_talk,
        body_wraps_small_talk,
        make_up_artist_small_talk,
        hot_tub_small_talk
    }
}
