// Stand-in for UnityEngine.SocialPlatforms.Range: a run of rows (first row, count), as TableView.visibleRowRange gives it.
namespace UnityEngine.SocialPlatforms
{
	public struct Range
	{
		public int from;
		public int count;

		public Range(int fromValue, int valueCount)
		{
			from = fromValue;
			count = valueCount;
		}
	}
}
