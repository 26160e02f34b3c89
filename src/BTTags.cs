/*
 * Tag-name constants for GameObject tags; Unity matches tags case-sensitively, so each value must
 * equal the tag defined in the project exactly, as with Effect's uppercase value.
 */
using UnityEngine;

public class BTTags {
	public const string untagged = "Untagged";
	public const string gameController = "GameController";			// 인게임 제어
	public const string Canvas = "Canvas";
	public const string map = "Map";
	public const string Effect = "EFFECT";
	public const string PathMaker = "PathMaker";
	public const string AreaMaker = "AreaMaker";
}
