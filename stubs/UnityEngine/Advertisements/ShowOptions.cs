// Stand-in for Unity Ads' ShowOptions (the callback for an ad's result) and ShowResult.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}
}
