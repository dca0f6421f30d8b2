/*
 * Adds collectable-spawning settings on top of DecorationInfo, so these decorations also get its
 * gold bonus and interaction flags. Coin is the default resource type.
 */
namespace Hospital
{
    public class ResourceSpawnerDecorationInfo : DecorationInfo
    {
        public int singleCollectableValue = 1;
        public int maxCollectables;
        public int intervalCollectables;
        public int collectablesSpawn;
        public int bonusSpawnPercentage = 1;
        public ResourceSpawnerDecorationType resourceSpawnType = ResourceSpawnerDecorationType.Coin;

        public bool availableWhenBridgeIsOpen;
    }
}
