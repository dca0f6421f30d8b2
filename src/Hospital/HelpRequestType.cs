namespace Hospital
{
    /// <summary>
    /// Kind of help a player asks friends for, as story goals name it: UNKNOWN and
    /// ANY_HELP_REQUEST match every kind.
    /// </summary>
    public enum HelpRequestType
    {
        UNKNOWN,
        ANY_HELP_REQUEST,
        PLANT_HELP_REQUEST
    }
}
