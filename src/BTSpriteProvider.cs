using UnityEngine;

/// <summary>
/// Holds icon sprites assigned in the inspector; arrays are indexed by callers, so order in the
/// inspector must match their indexes.
/// </summary>
public class BTSpriteProvider : MonoBehaviour {

	public Sprite[] _iconMinions;																// 미니언 아이콘
	public Sprite[] _iconQuests;																// 퀘스트 아이콘
    public Sprite[] _iconQuestsDisable;															// 퀘스트 아이콘
	public Sprite[] _iconRelics;																// 유물 아이콘
	public Sprite[] _iconTokens;																// 토큰 아이콘
    public Sprite[] _iconShop;                                                                  // 샵골드 악세서리 아이콘
	public Sprite[] _iconMagic;																	// 마법 아이콘
	public Sprite[] _iconMagicDisable;															// 비활성화 마법 아이콘

	public Sprite _iconAtkPhysic;																// 물리공격 아이콘
	public Sprite _iconAtkMagic;																// 마법공격 아이콘

	/// <summary>
	/// These arrays have no label; their contents and order are set only in the inspector.
	/// </summary>
	public Sprite[] _iconGround;
	public Sprite[] _iconTier;
	public Sprite[] _iconRanks;
	public Sprite[] _iconDungeonMinions;
	public Sprite[] _iconSpec;

}
