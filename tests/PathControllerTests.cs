using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Xunit;

// PathController filled the way BTGameController.Reset fills it: a component on its own object,
// Init, then ResetPaths with the "pathpoint" and "area" lists of a map's info JSON read by MiniJSON.
public class PathControllerTests
{
	const string MAP_INFO = "{\"info\":\"2048,1024,-1024,-512,1024,512\",\"towerpos\":[],\"boxpos\":[]," +
		"\"pathpoint\":[\"-900,0\",\"-400,80\",\"0,0\",\"400,-80\",\"900,0\"]," +
		"\"area\":[\"-1000,-200,2000,400\",\"-100,200,200,100\"]}";

	static PathController MakePathController()
	{
		PathController pc = new GameObject("PathC").AddComponent<PathController>();
		pc.Init();
		IDictionary dicJson = Json.Deserialize(MAP_INFO) as IDictionary;
		pc.ResetPaths(dicJson["pathpoint"] as IList, dicJson["area"] as IList);
		return pc;
	}

	static void AssertPos(float x, float y, Vector2 pos)
	{
		Assert.Equal(x, pos.x, 3);
		Assert.Equal(y, pos.y, 3);
	}

	[Fact]
	public void Points_ends_closest_distance_and_areas_come_from_the_map_info()
	{
		PathController pc = MakePathController();

		Assert.Equal(5, pc.GetCountPoints());
		AssertPos(0, 0, pc.GetPos_AtPoint(2));
		// Our portal stands at GetPosFirstPos(1), the enemy portal at GetPos_AtLastPoint(1); our
		// minions walk to GetPos_AtLastPoint(0), the enemy's to GetPos_AtPoint(0).
		AssertPos(-400, 80, pc.GetPosFirstPos(1));
		AssertPos(400, -80, pc.GetPos_AtLastPoint(1));
		AssertPos(900, 0, pc.GetPos_AtLastPoint(0));
		AssertPos(-900, 0, pc.GetPos_AtPoint(0));

		Assert.Equal(3, pc.GetIdx_ClosestFrom(new Vector2(380, -40)));
		Assert.Equal(0, pc.GetIdx_ClosestFrom(new Vector2(-2000, 500)));

		// Distance along the path to the last point.
		float seg01 = Vector2.Distance(new Vector2(-900, 0), new Vector2(-400, 80));
		float seg12 = Vector2.Distance(new Vector2(-400, 80), new Vector2(0, 0));
		Assert.Equal(0f, pc.GetDistance_AtPoint(4), 3);
		Assert.Equal(2 * seg12 + 2 * seg01, pc.GetDistance_AtPoint(0), 2);
		Assert.Equal(seg12 + seg01, pc.GetDistance_AtPoint(2), 2);

		Assert.True(pc.IsOnArea(new Vector2(0, 0)));
		Assert.True(pc.IsOnArea(new Vector2(1000, 200)));
		Assert.True(pc.IsOnArea(new Vector2(50, 250)));
		Assert.False(pc.IsOnArea(new Vector2(500, 250)));
		Assert.False(pc.IsOnArea(new Vector2(-1001, 0)));

		// A second map replaces the first.
		IDictionary other = Json.Deserialize("{\"pathpoint\":[\"0,0\",\"100,0\"],\"area\":[]}") as IDictionary;
		pc.ResetPaths(other["pathpoint"] as IList, other["area"] as IList);
		Assert.Equal(2, pc.GetCountPoints());
		Assert.False(pc.IsOnArea(new Vector2(0, 0)));
	}

	[Fact]
	public void MakePathList_gives_the_points_between_start_and_end_in_walking_order()
	{
		PathController pc = MakePathController();
		List<int> list = new List<int>();

		// Our minion just beside the path between points 0 and 1, going to the enemy end.
		pc.MakePathList(new Vector2(-650, 100), pc.GetPos_AtLastPoint(0), list);
		Assert.Equal(new[] { 1, 2, 3 }, list);

		// An enemy minion past point 3, going to our end.
		list.Clear();
		pc.MakePathList(new Vector2(650, -100), pc.GetPos_AtPoint(0), list);
		Assert.Equal(new[] { 3, 2, 1 }, list);

		// Pushed back by a wind from just past point 2 toward the enemy end: point 2 is behind.
		list.Clear();
		pc.MakePathList(new Vector2(20, 10), pc.GetPos_AtLastPoint(0), list);
		Assert.Equal(new[] { 3 }, list);

		// Start and end on the same stretch: straight there.
		list.Clear();
		pc.MakePathList(new Vector2(-200, 40), new Vector2(-100, 20), list);
		Assert.Empty(list);
	}
}
