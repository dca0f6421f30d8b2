// Stand-in for I2.Loc.TermsPopup (I2 Localization): inspector marker for a string field that holds a term.
using System;

namespace I2.Loc
{
    [AttributeUsage(AttributeTargets.Field)]
    public class TermsPopup : Attribute
    {
        public string Filter { get; private set; }
        public bool ShowCategoriesOnly { get; private set; }

        public TermsPopup(string filter = "")
        {
            Filter = filter;
        }

        public TermsPopup(bool showCategoriesOnly)
        {
            ShowCategoriesOnly = showCategoriesOnly;
            Filter = string.Empty;
        }
    }
}
