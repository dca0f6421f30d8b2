namespace Hospital
{
    /// <summary>
    /// Treatment (service) room types. The names are read from the remote config keys, so a value
    /// must keep its spelling. None marks no room; Default and Blank are the catch-all values.
    /// </summary>
    public enum DiagRoomType
    {
        None,
        Default,
        Blank,
        Massage,
        Hairdresser,
        MakeupArtist,
        NailArtist,
        FacialCare,
        Sauna,
        HotTub,
        FootSpa,
        BodyWraps,
        ScrubPeeling,
        Waxing,
        Aromatherapy,
        dentistRoom
    }
}
