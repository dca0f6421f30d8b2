/*
 * Storage kinds: none, storage or tank; none is the zero default.
 */
namespace MyBeautyFactory
{
    public enum StorageType
	{
		none,
		storage,
		tank
	};
}
