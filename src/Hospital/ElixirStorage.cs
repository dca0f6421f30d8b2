/*
 * Storage building for non-plant items. It reports the amount kept in the game state and shows the
 * storage tab. Its base capacity and step come from the misc config, with built-in fallbacks while
 * that config is not loaded.
 */
using MyBeautyFactory;

namespace Hospital
{
    /// <summary>
    /// The item storage: holds the products and other items that are not plants.
    /// </summary>
    public class ElixirStorage : ProductionRotatable
    {
        public override int actualAmount
        {
            get { return GameState.Get().elixirStorageAmount; }
        }

        protected override StorageType StorageTab
        {
            get { return StorageType.storage; }
        }

        protected override int BaseValue
        {
            get { return MiscConfig.MiscConfigValues != null ? MiscConfig.MiscConfigValues.elixirStorageBaseValue : MiscConfig.elixirStorageBaseValueFallback; }
        }

        protected override int Incrementation
        {
            get { return MiscConfig.MiscConfigValues != null ? MiscConfig.MiscConfigValues.elixirStorageIncrementation : MiscConfig.elixirStorageIncrementationFallback; }
        }

        protected override void Register()
        {
            GameState.Get().ElixirStore = this;
        }

        protected override void Unregister()
        {
            // The reference is cleared only while it still points here, so removing a stale
            // instance never drops one that registered after it.
            if (GameState.Get().ElixirStore == this)
            {
                GameState.Get().ElixirStore = null;
            }
        }
    }
}
