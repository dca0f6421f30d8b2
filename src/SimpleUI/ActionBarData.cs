/*
 * A named action bar whose Entries array has a fixed length set at construction.
 */
namespace SimpleUI
{
	public class ActionBarData
	{
		public readonly string Name;
		public readonly ActionBarEntry[] Entries;

		public ActionBarData(string name, int entries)
		{
			Name = name;
			Entries = new ActionBarEntry[entries];
		}
	}
}
