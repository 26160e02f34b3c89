// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready; a Show anyway reports Failed.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(ShowResult.Failed);
		}
	}
}
