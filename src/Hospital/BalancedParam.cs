namespace Hospital
{
    /// <summary>
    /// Names of the balance values the bundle config may override (see BundleManager.GetParamByKey).
    /// </summary>
    public static class BalancedParam
    {
        public enum Key
        {
            expForGardenHelp
        }
    }
}
