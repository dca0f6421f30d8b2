// Stand-in for I2.Loc.ScriptLocalization (I2 Localization): looks a term up in the current language.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return LocalizationManager.GetTermTranslation(Term);
        }
    }
}
