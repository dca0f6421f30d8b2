/*
 * Tank building for plants. It reports the amount kept in the game state and shows the tank tab.
 * Its base capacity and step come from the misc config, with built-in fallbacks while that config
 * is not loaded.
 */
using MyBeautyFactory;

namespace Hospital
{
    /// <summary>
    /// The plant tank: holds the plants and other ingredients that go to the tank.
    /// </summary>
    public class ElixirTank : ProductionRotatable
    {
        public override int actualAmount
        {
            get { return GameState.Get().elixirTankAmount; }
        }

        protected override StorageType StorageTab
        {
            get { return StorageType.tank; }
        }

        protected override int BaseValue
        {
            get { return MiscConfig.MiscConfigValues != null ? MiscConfig.MiscConfigValues.elixirTankBaseValue : MiscConfig.elixirTankBaseValueFallback; }
        }

        protected override int Incrementation
        {
            get { return MiscConfig.MiscConfigValues != null ? MiscConfig.MiscConfigValues.elixirTankIncrementation : MiscConfig.elixirTankIncrementationFallback; }
        }

        protected override void Register()
        {
            GameState.Get().ElixirTank = this;
        }

        protected override void Unregister()
        {
            // The reference is cleared only while it still points here, so unregistering an old
            // tank keeps a newer registered one.
            if (GameState.Get().ElixirTank == this)
            {
                GameState.Get().ElixirTank = null;
            }
        }
    }
}
