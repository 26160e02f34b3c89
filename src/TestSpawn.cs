/*
 * Start starts one timer per _testMinions entry naming Spawn, with delay i seconds and index i.
 * Spawn builds minion data from that entry plus a random value in [10, 1000000000) and spawns it
 * for _ally.
 */
using UnityEngine;

public class TestSpawn : MonoBehaviour {

	public Defs.BTALLY_TYPE _ally;
	public TestMinion2[] _testMinions;
	// Use this for initialization
	void Start () {
		int cnt = _testMinions.Length;
		for( int i = 0; i < cnt; ++i)
		{
			BTGameController.Instance.Start_Timer(gameObject, "Spawn", 1.0f * i, false, i);
		}
	}

	private void Spawn(int ii)
	{
		int miliSecs = Random.Range(10, 1000000000);
		BTMinionData data = new BTMinionData((uint)miliSecs, _testMinions[ii]._index, 3, _testMinions[ii]._level, _testMinions[ii]._reinforce, false);
		BTGameController.Instance.SpawnMinion(_ally, data, false, 0, null, false );
	}
}
