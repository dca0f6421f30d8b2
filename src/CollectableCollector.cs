/*
 * Turns a picked-up collectable into game rewards. It first checks that the collectable, its data
 * and its prefab exist, then branches on the data's type. A medicine item first asks GameState
 * whether it fits in storage. If it fits, the code adds it, balances the storage counter through a
 * particle callback, awards experience for the cure, updates extra gifts and raises notification,
 * achievement and story events; if not, only onStorageFull runs. Coin and Exp add the resource and
 * hand the particle a callback that updates the shown counter. GiftBox, ClientNotes and
 * WaveFinished only spawn a pickup effect, and each successful branch ends with onCollect
 * receiving the type.
 */
using System;
using UnityEngine;

public static class CollectableCollector
{
    public static void Collect(Collectable collectable, Action<CollectableData.CollectableType> onCollect = null, Action onStorageFull = null, bool canOverFlow = false)
    {
        // A null collectable or null data returns quietly, and neither callback is invoked.
        if(collectable != null && collectable.data != null)
        {
            // A missing prefab also drops the collect without callbacks, because every branch
            // reads the prefab's position for its particles.
            if (collectable.prefab != null)
            {
                int amount = collectable.data.Amount;

                if (collectable.data.collectableType == CollectableData.CollectableType.MedicineItem)
                {
                    MedicineRef medicineRef = collectable.data.Medicine;
                    
                    if (medicineRef != null)
                    {
                        // canOverFlow is passed straight through. Only a positive result lets the
                        // medicine be collected; zero or less is treated as full storage.
                        int remain = GameState.Get().CanAddResource(medicineRef, amount, canOverFlow);
                        if(remain > 0)
                        {
                            // Computed once so that the Add below and the Remove in the particle
                            // callback work on the same counter.
                            bool isTank = medicineRef.IsMedicineForTankElixir();

                            // Raises the storage counter before the resource is added; the gift
                            // particle's callback takes the same amount back off.
                            UIController.get.storageCounter.Add(amount, isTank);

                            // Medicine gains are always tagged ProductionMachine here, whatever
                            // the data's own economySource says.
                            GameState.Get().AddResource(medicineRef, amount, canOverFlow, EconomySource.ProductionMachine);

                            ReferenceHolder.Get().giftSystem.CreateGiftParticle(
                                SimpleUI.GiftType.Medicine,
                                collectable.prefab.transform.position,
                                amount,
                                0f,
                                1.75f,
                                Vector3.one,
                                Vector3.one,
                                collectable.prefab.icon.sprite,
                                null,
                                () =>
                                {
                                    // Must mirror the Add above with the same amount and isTank
                                    // flag, or the counter drifts by that amount.
                                    UIController.get.storageCounter.Remove(amount, isTank);
                                },
                                true);

                            // GameState picks a ready-indicator type from the medicine and the
                            // amount just added, and the gift system spawns the particle for that
                            // type.
                            MyBeautyFactory.CosmeticReadyIndicatorType healingWaveReadyFloatIconType = GameState.Get().CheckIfShouldShowPatientReadyFloatIcon(medicineRef, amount);
                            ReferenceHolder.Get().giftSystem.SpawnEnoughResourcesParticle(healingWaveReadyFloatIconType);

                            int expCollected = ResourcesHolder.Get().GetEXPForCure(medicineRef);
                            // Experience is awarded and animated only when the cure is worth more
                            // than zero.
                            if (expCollected > 0)
                            {
                                // Experience is added at once, while the visible counter is
                                // updated by the particle's callback with the same value.
                                GameState.Get().AddResource(ResourceType.Exp, expCollected, EconomySource.ProductionMachine, false);
                                // The exp particle is offset 0.1 left and 0.75 up from the pickup
                                // and uses the cure's sprite rather than a generic exp icon.
                                ReferenceHolder.Get().giftSystem.CreateGiftParticle(
                                    SimpleUI.GiftType.Exp, 
                                    collectable.prefab.transform.position + new Vector3(-0.1f, 0.75f, 0f),
                                    expCollected,
                                    0.5f,
                                    1.75f,
                                    Vector3.one, 
                                    new Vector3(1f, 1f, 1f), 
                                    ResourcesHolder.Get().GetSpriteForCure(medicineRef),
                                    null,
                                    () =>
                                    {
                                        GameState.Get().UpdateCounter(ResourceType.Exp, expCollected);
                                    },
                                    true);
                            }

                            // Tank medicines target the Tank and all others target Storage, both
                            // with false; the Coin and Exp branches pass true with All.
                            if (isTank)
                            {
                                GameState.Get().UpdateExtraGift(collectable.prefab.transform.position, false, SpecialItemTarget.Tank);
                            }
                            else
                            {
                                GameState.Get().UpdateExtraGift(collectable.prefab.transform.position, false, SpecialItemTarget.Storage);
                            }

                            // The count is read after AddResource, so it already includes this
                            // pickup.
                            NotificationCenter.Instance.MedicineExistInStorage.Invoke(new MedicineExistInStorageEventArgs(medicineRef, GameState.Get().GetCureCount(medicineRef)));
                            NotificationCenter.Instance.CollectableCollected.Invoke(new CollectableCollectedEventArgs());

                            // Raised for every medicine collected, not only for one specific
                            // medicine.
                            NotificationCenter.Instance.BlueSyrupCollected.Invoke(new SyrupCollectedEventArgs());
                            // Counts one cure per collect, whatever the amount picked up; the
                            // story event below likewise reports 1.
                            AchievementNotificationCenter.Instance.CureProduced.Invoke(new AchievementProgressEventArgs(1));
                            StoryNotificationCenter.Instance.itemActionEvent.Invoke(new ActionEventItemArgs(Hospital.Story.Actions.StoryAction.StoryActionType.COLLECT, Hospital.Story.Actions.StoryAction.StoryActionSubject.RESOURCE, medicineRef, 1, null));

                            // Clears this medicine's in-production badge hint now that it has been
                            // collected.
                            Hospital.MedicineBadgeHintsController.Get().RemoveMedInProduction(medicineRef);

                            if (onCollect != null)
                            {
                                onCollect(collectable.data.collectableType);
                            }
                        }
                        else
                        {
                            // Storage full: nothing is added, no counter, particle or event fires,
                            // and onCollect is not called.
                            if (onStorageFull != null)
                            {
                                onStorageFull();
                            }
                        }
                    }
                }
                else
                {
                    // Diamond and Default have no case, so those types give no reward and do not
                    // call onCollect.
                    switch(collectable.data.collectableType)
                    {
                        case CollectableData.CollectableType.Coin:
                            // Unlike medicine, coins are tagged with the economySource carried in
                            // the data.
                            GameState.Get().AddResource(ResourceType.Coin, amount, collectable.data.economySource, false);

                            // Uses particleSprites index 0, the same sprite CollectablePrefab.Init
                            // assigns for coins.
                            ReferenceHolder.Get().giftSystem.CreateGiftParticle(
                                SimpleUI.GiftType.Coin,
                                collectable.prefab.transform.position + new Vector3(-0.1f, 0.75f, 0f),
                                amount,
                                0.1f,
                                1.75f,
                                Vector3.one,
                                new Vector3(1f, 1f, 1f),
                                ReferenceHolder.Get().giftSystem.particleSprites[0],
                                null,
                                () => { GameState.Get().UpdateCounter(ResourceType.Coin, amount); },
                                false);

                            // Only the coin branch plays the reward sound.
                            SoundsController.Instance.PlayReward();

                            // The pickup burst is optional and depends on the bundle setting;
                            // rewards are granted either way.
                            if (BundleManager.IsParticlesInGameEnabled())
                            {
                                ReferenceHolder.Get().giftSystem.SpawnPickUpParticle(collectable.prefab.transform.position);
                            }

                            GameState.Get().UpdateExtraGift(collectable.prefab.transform.position, true, SpecialItemTarget.All);

                            if (onCollect != null)
                            {
                                onCollect(collectable.data.collectableType);
                            }
                            break;

                        case CollectableData.CollectableType.Exp:
                            GameState.Get().AddResource(ResourceType.Exp, amount, collectable.data.economySource, false);

                            // Uses particleSprites index 2 even though CollectablePrefab hides the
                            // icon for Exp pickups.
                            ReferenceHolder.Get().giftSystem.CreateGiftParticle(
                                SimpleUI.GiftType.Exp,
                                collectable.prefab.transform.position + new Vector3(-0.1f, 0.75f, 0f),
                                amount,
                                0f,
                                1.75f,
                                Vector3.one,
                                new Vector3(1f, 1f, 1f),
                                ReferenceHolder.Get().giftSystem.particleSprites[2],
                                null,
                                () => { GameState.Get().UpdateCounter(ResourceType.Exp, amount); },
                                false);

                            if (BundleManager.IsParticlesInGameEnabled())
                            {
                                ReferenceHolder.Get().giftSystem.SpawnPickUpParticle(collectable.prefab.transform.position);
                            }

                            GameState.Get().UpdateExtraGift(collectable.prefab.transform.position, true, SpecialItemTarget.All);

                            if (onCollect != null)
                            {
                                onCollect(collectable.data.collectableType);
                            }

                            break;

                        // These three types add no resources here; apart from the optional
                        // particle, the caller's onCollect is their only effect.
                        case CollectableData.CollectableType.GiftBox:
                        case CollectableData.CollectableType.ClientNotes:
                        case CollectableData.CollectableType.WaveFinished:
                            if (BundleManager.IsParticlesInGameEnabled())
                            {
                                ReferenceHolder.Get().giftSystem.SpawnPickUpParticle(collectable.prefab.transform.position);
                            }

                            if (onCollect != null)
                            {
                                onCollect(collectable.data.collectableType);
                            }
                            break;
                    }
                }
            }
        }
    }

}
