using UnityEngine;
using Xunit;

// The development build's test panel (`dotnet run --project host -- test`): the token buttons add and spend the token
// picked in their dropdown, and the skip button moves the floor on.
[Collection("Engine")]
public class TestPanelTests
{
	[Fact]
	public void TheTestStartsPanelAddsAndSpendsThePickedTokenAndSkipsTenStages()
	{
		using (new HostSession())
			Assert.Null(Object.FindObjectOfType<TestAddToken>());
		Program.TestPanel = true;
		try
		{
			using (var session = new HostSession())
			{
				long medals = HostSession.Tokens(TOKEN.MEDAL);
				session.Run("type TestAddToken._typeToken 1", "type TestAddToken._tokenVal 1000", "click TestAddToken");
				Assert.Equal(medals + 1000, HostSession.Tokens(TOKEN.MEDAL));
				session.Run("type TestAddToken#2._typeToken 1", "type TestAddToken#2._tokenVal 300", "click TestAddToken#2");
				Assert.Equal(medals + 700, HostSession.Tokens(TOKEN.MEDAL));
				Assert.Throws<Program.CommandException>(() => session.Run("type TestAddToken._typeToken medal"));

				int floor = BTLocalUser.Instance.GetCurrentFloor();
				session.Run("click TestSkipStage");
				Assert.Equal(floor + 10, BTLocalUser.Instance.GetCurrentFloor());
			}
		}
		finally
		{
			Program.TestPanel = false;
		}
	}
}
