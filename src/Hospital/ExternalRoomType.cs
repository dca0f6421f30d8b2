namespace Hospital
{
    /// <summary>
    /// Kind of external room that can be renovated.
    /// </summary>
    public enum ExternalRoomType
    {
        PlayRoom,
        VIPRoom
    }
}
