using UnityEngine;

/// <summary>
/// One minion for TestSpawn to spawn: its index, level and reinforce, set in the inspector.
/// </summary>
public class TestMinion2 : MonoBehaviour {
	public int _index;
	public int _level;
	public int _reinforce;
}
