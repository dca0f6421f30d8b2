/*
 * Base classes for clickable scene objects: Clicked forwards to the subclass OnClick, the visiting
 * variant drops clicks while the shared static visitingMode flag is set, and SetLevel posts an
 * upgrade notification when the requested level is higher than the current one.
 */
using UnityEngine;

namespace Hospital
{
    public abstract class SuperObjectWithVisiting : SuperObject
    {
        public override void Clicked()
        {
            // While visiting, OnClick is never reached for these objects.
            if (!visitingMode)
            {
                base.Clicked();
            }
        }
    }

    public abstract class SuperObject : MonoBehaviour, SpecialObject
    {
        public static bool visitingMode = false;
        public int actualLevel { get; protected set; }

        public virtual void Clicked()
        {
            OnClick();
        }

        public abstract void OnClick();

        public virtual void SetLevel(int lvl, bool showParticles = true)
        {
            // Only notifies here; actualLevel is not assigned, so subclasses keep it current.
            if (lvl > actualLevel)
            {
                NotificationCenter.Instance.StaticObjectUpgraded.Invoke(new StaticObjectUpgradedEventArgs(null));
            }
        }

        public abstract void IsoDestroy();
    }

    [System.Serializable]
    public class BouncingData
    {
        public Transform bounceObject;
        public bool isScale;
    }
}
