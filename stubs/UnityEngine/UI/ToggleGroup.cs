// Stand-in for UnityEngine.UI.ToggleGroup (Unity UI): keeps at most one of its toggles on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps at most one registered toggle on, and one on when switching off is not allowed,
    /// checking again on enable and start; Toggle registers itself when enabled and unregisters
    /// when disabled.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;

        [NonSerialized] readonly List<Toggle> m_Toggles = new List<Toggle>();

        /// <summary>Whether every toggle of the group may be off at once.</summary>
        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        /// <summary>Turns every other toggle of the group off; the toggle must be registered.</summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            if (toggle == null || !m_Toggles.Contains(toggle))
            {
                throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
            }
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other == toggle) continue;
                if (sendCallback) other.isOn = false;
                else other.SetIsOnWithoutNotify(false);
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public bool AnyTogglesOn()
        {
            return m_Toggles.Any(t => t.isOn);
        }

        /// <summary>
        /// Returns a list copied at the call, unlike Unity, whose result is a lazy query that
        /// reflects later changes.
        /// </summary>
        public IEnumerable<Toggle> ActiveToggles()
        {
            return m_Toggles.Where(t => t.isOn).ToList();
        }

        public Toggle GetFirstActiveToggle()
        {
            return m_Toggles.FirstOrDefault(t => t.isOn);
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool oldAllowSwitchOff = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle toggle in m_Toggles.ToArray())
            {
                if (sendCallback) toggle.isOn = false;
                else toggle.SetIsOnWithoutNotify(false);
            }
            m_AllowSwitchOff = oldAllowSwitchOff;
        }

        /// <summary>Turns the first toggle on when none is and none may be; leaves only the first of several on.</summary>
        public void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
            {
                m_Toggles[0].isOn = true;
                NotifyToggleOn(m_Toggles[0]);
            }
            List<Toggle> on = m_Toggles.Where(t => t.isOn).ToList();
            if (on.Count > 1)
            {
                Toggle first = on[0];
                foreach (Toggle toggle in on)
                {
                    if (toggle != first) toggle.isOn = false;
                }
            }
        }

        void OnEnable()
        {
            EnsureValidState();
        }

        void Start()
        {
            EnsureValidState();
        }
    }
}
