/*
 * A Unity component for a collectable's on-screen view. Init chooses the icon sprite from the
 * data's type and reports whether that type can be shown. The glow and bumping methods then switch
 * visual effects on the prepared view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SimpleUI
{
    public class CollectablePrefab : MonoBehaviour
    {
        public Animator anim;
        public GameObject glow;
        public Image icon;

        /// <summary>
        /// Returns false for null data, a medicine item with no medicine, and Default or Diamond;
        /// every other case returns true. CollectableCollector later reads icon.sprite for the
        /// medicine particle.
        /// </summary>
        public bool Init(CollectableData collectableData)
        {
            if(collectableData != null)
            { 
                if (collectableData.collectableType == CollectableData.CollectableType.MedicineItem)
                {
                    if (collectableData.Medicine != null)
                    {
                        icon.sprite = ResourcesHolder.Get().GetSpriteForCure(collectableData.Medicine);
                        return true;
                    }
                }
                else
                {
                    switch (collectableData.collectableType)
                    {
                        case CollectableData.CollectableType.Coin:
                            icon.sprite = ReferenceHolder.Get().giftSystem.particleSprites[0];
                            break;
                        case CollectableData.CollectableType.Exp:
                        case CollectableData.CollectableType.WaveFinished:
                            // Exp and WaveFinished have no icon, and disabling it also keeps
                            // ShowGlow from turning the glow on.
                            icon.sprite = null;
                            icon.enabled = false;
                            break;
                        case CollectableData.CollectableType.ClientNotes:
                            icon.sprite = ResourcesHolder.Get().ClientNotes;
                            break;
                        case CollectableData.CollectableType.GiftBox:
                            icon.sprite = ResourcesHolder.Get().badgeSystemData.GetBadgeIcon(BadgeSystem.BadgeIconTypes.BoxTier3);
                            break;
                        default:
                            return false;
                    }

                    return true;
                }
            }

            return false;
        }

        public void ShowGlow()
        {
            // The glow only appears while the icon is visible.
            if(icon.enabled)
            { 
                glow.SetActive(true);
            }
        }

        public void HideGlow()
        {
            glow.SetActive(false);
        }

        public void StartBumping()
        {
            // anim may be left unassigned, and both bump methods then do nothing; "IsBumping" must
            // match the Animator's parameter name.
            if (anim != null)
            {
                anim.SetBool("IsBumping", true);
            }
        }

        public void StopBumping()
        {
            if (anim != null)
            {
                anim.SetBool("IsBumping", false);
            }
        }
    }
}
