/*
 * Two newspaper kinds, Info and Stars; Info is the zero default.
 */
namespace MyBeautyFactory
{
	public enum NewspaperType
	{
		Info,
		Stars
	}
}
