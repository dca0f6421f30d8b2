namespace Hospital
{
    /// <summary>
    /// Help state of a treatment-room patient shown on its bed: no request, a request waiting for
    /// friends, or a request whose medicines friends have all donated.
    /// </summary>
    public enum HelpStatus
    {
        None,
        HelpRequested,
        HelpRequestFulfilled
    }
}
