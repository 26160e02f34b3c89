using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The tips ticker of the main scene: a random tip of the 41 (tip0..tip40) slides in, stays, scrolls when
// long, fades, and the next one follows.
[Collection("Engine")]
public class NoticeBarTests
{
	[Fact]
	public void TheTickerShowsOneTipAfterAnother()
	{
		using (var session = new HostSession())
		{
			var tips = new HashSet<string>(Enumerable.Range(0, Defs.MAX_TIP).Select(i => HostSession.Text("tip" + i)));
			Assert.DoesNotContain(tips, t => t.StartsWith("tip"));
			BTNoticeBar bar = UnityEngine.Object.FindObjectOfType<BTNoticeBar>();
			var shown = new HashSet<string>();
			for (int i = 0; i < 20; i++)
			{
				Assert.Contains(bar._text.text, tips);
				shown.Add(bar._text.text);
				session.Run("wait 5");
			}
			Assert.True(shown.Count >= 3, string.Join(" / ", shown));
		}
	}
}
