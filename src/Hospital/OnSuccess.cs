namespace Hospital
{
    /// <summary>
    /// Success callback without a result, shared by the connectors and use cases.
    /// </summary>
    public delegate void OnSuccess();
}
