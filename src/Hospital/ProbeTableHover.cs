using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The hover over a probe table: the seeds that can be sown in it, or the tool that harvests
    /// it. The hover that is shown is the active one (GetActive); the tutorial makes its elements
    /// blink.
    /// </summary>
    public class ProbeTableHover : ProductionHover
    {
        private static ProbeTableHover active;

        public ProbeTable table;

        public static ProbeTableHover GetActive()
        {
            return active != null && active.gameObject.activeInHierarchy ? active : null;
        }

        private void OnEnable()
        {
            active = this;
        }

        private void OnDisable()
        {
            if (active == this)
            {
                active = null;
            }
        }

        public override void Close()
        {
            base.Close();
            if (table != null)
            {
                table.CloseHover();
            }
        }

        /// <summary>
        /// Blinks the first tool of the hover (the one the tutorial points at), or stops blinking.
        /// </summary>
        public void BlinkHoverElement(bool blink)
        {
            if (!blink)
            {
                TutorialUIController_MBF.Instance.StopBlinking();
                return;
            }
            List<ProbeTableHoverElement> elements = GetElements();
            if (elements.Count > 0)
            {
                TutorialUIController_MBF.Instance.BlinkImage(elements[0].GetIcon(), 1.15f, true, 0);
            }
        }

        /// <summary>
        /// Blinks the seed of the plant (scrolling the hover to it when asked), or stops blinking.
        /// </summary>
        public void BlinkMedicine(bool blink, MedicineRef medicine, bool scrollToElement)
        {
            if (!blink)
            {
                TutorialUIController_MBF.Instance.StopBlinking();
                return;
            }
            ProbeTableHoverElement element = GetSeedElement(medicine);
            if (element == null)
            {
                return;
            }
            if (scrollToElement && scrollRect != null && scrollRect.content != null)
            {
                List<ProbeTableHoverElement> elements = GetElements();
                int index = elements.IndexOf(element);
                scrollRect.horizontalNormalizedPosition = elements.Count > 1 ? (float)index / (elements.Count - 1) : 0f;
            }
            TutorialUIController_MBF.Instance.BlinkImage(element.GetIcon(), 1.15f, true, 0);
        }

        public ProbeTableHoverElement GetCollectElement()
        {
            return GetElements().Find(x => x.IsCollectElement);
        }

        public ProbeTableHoverElement GetSeedElement(MedicineRef medicine)
        {
            return GetElements().Find(x => !x.IsCollectElement && x.Medicine == medicine);
        }

        private List<ProbeTableHoverElement> GetElements()
        {
            List<ProbeTableHoverElement> elements = new List<ProbeTableHoverElement>();
            foreach (BaseHoverElement element in hoverElements)
            {
                ProbeTableHoverElement probeElement = element as ProbeTableHoverElement;
                if (probeElement != null)
                {
                    elements.Add(probeElement);
                }
            }
            return elements;
        }

        protected override void Setup()
        {
        }

        public override void SpeedUpWithDiamonds()
        {
            if (table != null)
            {
                table.SpeedUpWithDiamonds();
            }
        }
    }
}
