// Stand-in for I2.Loc.LocalizationParamsManager (I2 Localization): fills {[NAME]} placeholders in the translation its Localize shows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour
    {
        [Serializable]
        public struct ParamValue
        {
            public string Name;
            public string Value;
        }

        public List<ParamValue> _Params = new List<ParamValue>();

        /// <summary>Sets a parameter; with localize, the Localize on this object shows the text again at once.</summary>
        public void SetParameterValue(string ParamName, string value, bool localize = true)
        {
            ParamValue entry = new ParamValue { Name = ParamName, Value = value };
            int index = _Params.FindIndex(p => p.Name == ParamName);
            if (index >= 0)
            {
                _Params[index] = entry;
            }
            else
            {
                _Params.Add(entry);
            }
            if (localize)
            {
                Localize localizer = GetComponent<Localize>();
                if (localizer != null) localizer.OnLocalize(true);
            }
        }

        internal string ApplyParameters(string translation)
        {
            if (translation == null) return null;
            foreach (ParamValue param in _Params)
            {
                if (string.IsNullOrEmpty(param.Name)) continue;
                translation = translation.Replace("{[" + param.Name + "]}", param.Value ?? string.Empty);
            }
            return translation;
        }
    }
}
