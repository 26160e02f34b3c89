/*
 * Runs the game's battle loop and is the hub every other controller reaches through the static
 * Instance. On first access it hooks up Tapjoy and Google Mobile Ads, finds and initialises the
 * child controllers, and builds the first battle with Reset. Reset picks a map by floor number or
 * by dungeon/PVP mode, loads that map's path JSON and prefab, and places portals, towers, the
 * player's minions and the enemy side, then sets the fighting flag. Update watches both portals
 * and sends the win or loss back to the floor, dungeon or PVP controller. Those controllers later
 * call LoadFloor, PrepareForDungeon or PrepareForPVP, which tear the scene down and rebuild it one
 * frame later. The live actor and minion lists are shared by every Detect and Attack method, and
 * the minion, effect and ability pools all live under m_allObjects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;
using TapjoyUnity;
using UnityEngine.UI;
using Pvp;
using GoogleMobileAds.Api;
using UnityEngine.Analytics;
using UnityEngine.Events;

public class BTGameController : MonoBehaviour {

	private const float DRAGWIDTH_FOR_PERMIT_TOUCH = 7f;

	/// <summary>
	/// Cached singleton. The Instance getter fills it lazily, and IsNullInstance reads it without
	/// triggering a search.
	/// </summary>
	static private BTGameController _gameC;

	/// <summary>
	/// Set to true only at the end of Init, after the first Reset has built a battle.
	/// </summary>
	private bool m_isInited;

	private BTMap m_map;
	private List <BTBaseActor> m_hubo_target = new List<BTBaseActor> ();

	/// <summary>
	/// Every live actor: portals, towers and minions. UseServant, ResetPortal and ResetTower add to
	/// it, and RemoveActor takes entries out. Every targeting and area-damage query scans this
	/// list.
	/// </summary>
	private List <BTBaseActor> m_allAlive_Actors;
	/// <summary>
	/// Minion-only subset of m_allAlive_Actors. The random, provoke and damaged-ally queries scan
	/// only this list, so portals and towers never show up in them.
	/// </summary>
	private List <BTMinion> m_allAliveMinions;

	/// <summary>
	/// Keyed by minion index, each stack holding inactive minion GameObjects for reuse. The objects
	/// are children of m_allObjects, so CleanIngame clears this map when it destroys that root.
	/// </summary>
	private Dictionary <int, Stack <GameObject>> m_servantPool;
	[HideInInspector]
	public GameObject m_allObjects;
	private Stack <BTEffect> m_effectPool;
	private BTPoolScript <BTAbility> m_abilityPool;
	/// <summary>
	/// Reset sets this to 0 each battle. GetAbilityId increments it before returning, so the first
	/// id in a battle is 1.
	/// </summary>
	private int m_idForAbility;


	/// <summary>
	/// The player's portal, created by ResetPortal. Update ends the battle in defeat when it is no
	/// longer alive.
	/// </summary>
	private BTBaseActor m_hero;
	/// <summary>
	/// The enemy portal in stage and PVP modes, or the boss minion returned by RecallBoss in a
	/// dungeon. Update declares victory when it dies.
	/// </summary>
	private BTBaseActor m_enemyHero;

	private BTAllyController m_allyC;
	private BTTimerController m_timerC;
	[HideInInspector]
	public PathController m_pathC;
	[HideInInspector]
	public BTRelicController m_relicC;
	[HideInInspector]
	public BTQuestController m_questC;
	[HideInInspector]
	public BTDeckController m_myDeckC;
	[HideInInspector]
	public BTEnemyController m_enemyC;
	[HideInInspector]
	public BTFloorController m_floorC;
	[HideInInspector]
	public BTPVPController m_pvpC;
	[HideInInspector]
	public BTDungeonController m_dungeonC;
	[HideInInspector]
	public BTMagicController m_magicC;
	[HideInInspector]
	public BTShopController m_shopC;
	[HideInInspector]
	public BTSpriteProvider m_spriteProvider;
	[HideInInspector]
	public BoxController m_boxC;
	[HideInInspector]
	public BTMailController m_mailC;
	[HideInInspector]
	public BTTutorialController m_tutoC;
	[HideInInspector]
	public BTCouponController m_couponC;

	public Button _btnPvp;
	public TabStart _tabStart;
	public UserInfo _goUserInfo;

	/// <summary>
	/// Tower slots parsed from the map JSON "towerpos" entries. ResetTower only accepts indexes
	/// inside this list.
	/// </summary>
	private List <Vector2> m_posTowerList;


	/// <summary>
	/// Gates the win/loss check in Update. StartBattle sets it, and both battle-result methods
	/// clear it so each result fires once.
	/// </summary>
	private bool m_isFighting;
	private bool m_isPreparing;
	/// <summary>
	/// Counter handed out by GetSeqIdForEnemy. It is reset to 100 by Init, Rebirth and CleanIngame.
	/// </summary>
	private uint m_seqIdStart = 100;


	/// <summary>
	/// Selects the map pool, the enemy setup, portal levels and the BGM track. The Prepare methods
	/// set it, and a dungeon or PVP result switches it back to STAGE.
	/// </summary>
	TYPE_INGAME m_typeIngame = TYPE_INGAME.STAGE;
	/// <summary>
	/// Set when a dungeon is lost, so the next stage Reset skips ResetBoxPos once and then clears
	/// the flag.
	/// </summary>
	private bool isBeforeDungeonFail = false;

	private int m_dungeonNum;
	private int m_dungeonSubNum;
	private int m_dungeonDiffculty;

	/// <summary>
	/// True from a cleanup until ResetForNewIngame runs on the next frame. While it is set,
	/// ReuseEffect and ReuseAbility return null, and LoadFloor leaves the head panel as it is.
	/// </summary>
	private bool m_isResetingForNewIngame = false;

	/// <summary>
	/// Map-name pools for stage floors. Each name is loaded as the prefab "maps/{name}" and as the
	/// JSON "maps/info_{name}" in Reset.
	/// </summary>
	private string[] m_baseMapStrs;
	private string[] m_10MapStrs;
	private string[] m_50MapStrs;
	private string[] m_100MapStrs;

	/// <summary>
	/// Dungeon map pools, indexed by dungeon number. The dungeon table's MapIndex picks which of
	/// the three arrays is used.
	/// </summary>
	private string[] m_base0DungeonMapStrs;
	private string[] m_base1DungeonMapStrs;
	private string[] m_base2DungeonMapStrs;

	/// <summary>
	/// Set in Reset for two specific maps. It flips portal heads and keeps enemy spawn offsets on
	/// the positive x side in SpawnMinion.
	/// </summary>
	private bool m_isFlipBoss = false;

	public AudioClip _bgm_normal;
	public AudioClip _bgm_dungeon;
	public AudioClip _bgm_pvp;
	public AudioClip _bgm_special;
	private AudioSource _bgm;

	private TJPlacement _tapJoyPlacement;

	private InterstitialAd _interstitial;
	private BannerView _bannerView;

	static public bool IsNullInstance() {
		if (!_gameC) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Finds the scene's controller the first time it is read while _gameC is null, then runs Init
	/// on it. Anything reached through Instance from inside Init gets the same cached object.
	/// </summary>
	static public BTGameController Instance {
		get {
			if (!_gameC) {
				_gameC = FindObjectOfType (typeof(BTGameController)) as BTGameController;
				if (!_gameC) {
					Debug.LogError ("There needs to be one active BTGameController script on a GameObject in your scene.");
				}
				_gameC.Init ();
			}
			return _gameC;
		}
	}

	/// <summary>
	/// Tapjoy connect callback. It creates the "offwall" placement and requests content, so
	/// ShowContentTapJoy has something to show later.
	/// </summary>
	public void HandleConnectSuccess() {
		Debug.Log ("Connect Success");
		_tapJoyPlacement = TJPlacement.CreatePlacement ("offwall");
		_tapJoyPlacement.RequestContent();
	}

	void OnDisable ()
	{
		Debug.Log("C#: Disabling and removing Tapjoy Delegates");
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleConnectFailure;
	}

	public void HandleConnectFailure() {
		Debug.Log ("C#: Handle Connect Failure");
	}

	/// <summary>
	/// Shows the placement only when its content is ready, then requests the next content straight
	/// away so a later call can show again.
	/// </summary>
	public void ShowContentTapJoy() {
		Debug.Log ("C#: ShowContentTapJoy");
		if (_tapJoyPlacement.IsContentReady()) {
			Debug.Log ("C#: _tapJoyPlacement.ShowContent");
			_tapJoyPlacement.ShowContent ();
			_tapJoyPlacement.RequestContent ();
		}
	}

	public void HandlePlacementRequestSuccess(TJPlacement placement) {
	}

	/// <summary>
	/// Order matters here. The pools, actor lists and m_allObjects must exist, and every child
	/// controller must be initialised, before Reset runs. Reset reads the deck, enemy, floor,
	/// dungeon and tutorial controllers and parents objects under m_allObjects.
	/// </summary>
	private void Init() {
		RequestInterstitial();
		BTLocalUser.Instance.RequestBanner();

		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;

		// When Tapjoy is already connected, the connect event is not awaited, so the placement is
		// created directly.
		if (Tapjoy.IsConnected == false) {
			Tapjoy.Connect();
		} else {
			_tapJoyPlacement = TJPlacement.CreatePlacement ("offwall");
			_tapJoyPlacement.RequestContent();
		}



		// The start call is made only after the FIRST_STAGE50 tutorial has been completed.
		bool isTutoDone2 = BTLocalUser.Instance.GetTutorialDone (TUTORIAL_INDEX.FIRST_STAGE50);
		if (isTutoDone2 == true) {
			BTLambdaAPI.Instance.CallStartStart();
		}

		m_baseMapStrs = new string[]{ "forest_a_1", "forest_a_2", "mine_a_1", "mine_a_2", "lava_a_1", "lava_a_2", "ice_a_1", "ice_a_2", "swamp_a_1", "swamp_a_2", "canyon_a_1", "canyon_a_2", "canyon_a_3", "cave_a_1", "cave_a_2", "cave_a_3" };
	
		// These arrays have 7 entries with forest listed twice, so under Random.Range the forest
		// map is picked with probability 2/7 and each other map with 1/7.
		m_10MapStrs = new string[]{ "forest_b_1", "forest_b_1", "lava_b_1", "ice_b_1", "swamp_b_1", "canyon_b_1", "cave_b_1" };
		m_50MapStrs = new string[]{ "forest_c_1", "forest_c_1", "lava_c_1", "ice_c_1", "swamp_c_1", "canyon_c_1", "cave_c_1" };
		m_100MapStrs = new string[]{ "forest_d_1", "forest_d_1", "lava_d_1", "ice_d_1", "swamp_d_1", "canyon_d_1", "cave_d_1" };

		// Five entries each, so Reset indexes them with m_dungeonNum; dungeon numbers 0 to 4 fit.
		m_base0DungeonMapStrs = new string[]{ "lava_a_1", "ice_a_1", "swamp_a_1", "canyon_a_1", "cave_a_1" };
		m_base1DungeonMapStrs = new string[]{ "lava_b_1", "ice_b_1", "swamp_b_1", "canyon_b_1", "cave_b_1" };
		m_base2DungeonMapStrs = new string[]{ "lava_c_1", "ice_c_1", "swamp_c_1", "canyon_c_1", "cave_c_1" };


		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Seeds Unity's random generator from the current UTC timestamp, which changes the map and
		// tower rolls between launches.
		UnityEngine.Random.InitState ((int)Formula.GetUnixTimeStampUTC());
		m_seqIdStart = 100;
		
		m_typeIngame = TYPE_INGAME.STAGE;

		m_servantPool = new Dictionary<int, Stack<GameObject>> ();
		m_allyC = new BTAllyController ();
		m_allAlive_Actors = new List<BTBaseActor> ();
		m_allAliveMinions = new List<BTMinion>();


		m_hero = null;

		// The cursor object is created empty and parented here. The timer and path controllers get
		// components, and m_timerC backs every Start_Timer and Stop_Timer call.
		GameObject cGo = new GameObject ("CursorController");
		cGo.transform.parent = this.transform;
		GameObject tGo = new GameObject ("TimerController");
		tGo.transform.parent = this.transform;
		m_timerC = tGo.AddComponent <BTTimerController> ();

		GameObject pGo = new GameObject ("PathC");
		pGo.transform.parent = this.transform;
		PathController pc = pGo.AddComponent <PathController> ();
		this.m_pathC = pc;
		this.m_pathC.Init ();



		// The pool controller object is not parented to this transform.
		GameObject poolGo = new GameObject ("ServantPoolController");
		poolGo.AddComponent <BTPoolController> ();


		m_effectPool = new Stack <BTEffect>();
		m_abilityPool = new BTPoolScript <BTAbility>();
		m_posTowerList =new List <Vector2>();

		m_allObjects = new GameObject ("allGameObjects");
		m_allObjects.transform.position = Vector3.zero;

		// All these controllers are looked up on children of this GameObject and must exist in its
		// hierarchy. Each Init runs once here.
		m_spriteProvider = GetComponentInChildren <BTSpriteProvider>();

		m_relicC = GetComponentInChildren <BTRelicController>();
		m_relicC.Init ();

		m_questC = GetComponentInChildren <BTQuestController>();
		m_questC.Init ();
		
		m_myDeckC = GetComponentInChildren <BTDeckController>();
		m_myDeckC.Init ();
		
		m_enemyC = GetComponentInChildren <BTEnemyController>();
		m_enemyC.Init ();
		
		m_floorC = GetComponentInChildren <BTFloorController>();
		m_floorC.Init ();
		// The floor controller's curtain-close event is what triggers the rebuild for the next
		// floor through LoadFloor.
		m_floorC.onCurtainClose.AddListener ( () =>{
			this.LoadFloor ();
		} );
		
		m_pvpC = GetComponentInChildren <BTPVPController>();
		m_pvpC.Init ();
		
		m_dungeonC = GetComponentInChildren <BTDungeonController>();
		m_dungeonC.Init ();

		m_magicC = GetComponentInChildren <BTMagicController>();
		m_magicC.Init ();

		m_shopC = GetComponentInChildren <BTShopController>();
		m_shopC.Init ();

		m_boxC = GetComponentInChildren <BoxController>();
		m_boxC.Init ();

		m_mailC = GetComponentInChildren <BTMailController>();
		m_mailC.Init ();

		m_tutoC = GetComponentInChildren <BTTutorialController>();
		m_tutoC.Init ();

		m_couponC = GetComponentInChildren <BTCouponController>();
		m_couponC.Init ();

		// Relic effects are recalculated only after every controller has been initialised.
		m_relicC.CalcAllEffects ();

		Purchaser.Instance.Init ();

		// Needs an AudioSource on this same GameObject. The starting clip depends on the deck, and
		// Reset re-checks it for each stage.
		_bgm = gameObject.GetComponent<AudioSource> ();
		_bgm.loop = true;

		if (m_myDeckC.HasMinionWithSpecailBGM()) {
			_bgm.clip = _bgm_special;
		} else {
			_bgm.clip = _bgm_normal;
		}
		_bgm.Play ();

		// Builds the first battle. It must come after every pool and controller above has been set
		// up.
		Reset ();

		m_isInited = true;
		isBeforeDungeonFail = false;

		// Mail badges and shop icons found by tag register themselves after the first battle
		// exists.
		var t_objs = GameObject.FindGameObjectsWithTag ("IngameMailBadge");
		foreach (var obj in t_objs) {
			IngameMailBadge t_badge = obj.GetComponentInChildren <IngameMailBadge>();
			t_badge.Register ();
		}

		var t_shops = GameObject.FindGameObjectsWithTag ("IngameShopIcon");
		foreach (var obj in t_shops) {
			IngameShopIcon t_shopIcon = obj.GetComponent <IngameShopIcon>();
			t_shopIcon.Register ();
		}

		// A nonzero "IsSoundMute" preference pauses all audio through AudioListener.
		int t_isLocalMute = PlayerPrefs.GetInt ("IsSoundMute", 0);
		if (t_isLocalMute == 0) {
			AudioListener.pause = false;
		} else {
			AudioListener.pause = true;
		}
	}

	public bool IsInited() {
		return this.m_isInited;
	}

	/// <summary>
	/// Builds one battle. It clears magics, refills the effect and ability pools, chooses a map
	/// name, loads paths and the map, places the player portal and tower slots, and rolls towers.
	/// Then it recalls the player's minions, sets up the enemy side, fits the camera and starts
	/// fighting. Finally it shows tutorials, rewires the PVP button, records abuse flags and sets
	/// the BGM.
	/// </summary>
	private void Reset() {
		
		m_magicC.ClearMagics ();
		
		m_isFighting = false;
		m_isPreparing = true;
		m_isFlipBoss = false;

		m_effectPool.Clear ();
		LoadEffect (48);
		
		m_abilityPool.Clear ();
		LoadBTAbility (20);


		string t_nameStr = string.Empty;
		// Despite the local name, this is the current floor, not a stored maximum.
		int t_maxStage = BTLocalUser.Instance.GetCurrentFloor();

		if (m_typeIngame == TYPE_INGAME.STAGE) {

			// Milestones are checked from largest to smallest. Floor 200 gets a "d" map. Floor 150
			// gets a "c" map (150 % 100 = 50, 150 % 50 = 0). Floor 30 gets a "b" map. Floor 35
			// gets either a base or a "b" map. Floor 37 gets a base map.
			int t_f100 = t_maxStage % 100;
			int t_f50 = t_maxStage % 50;
			int t_f10 = t_maxStage % 10;
			int t_f5 = t_maxStage % 5;

			if (t_f100 == 0) {
				int t_nomalBgIndex = UnityEngine.Random.Range (0, m_100MapStrs.Length);
				t_nameStr = m_100MapStrs [t_nomalBgIndex];
			} else if (t_f50  == 0) {
				int t_nomalBgIndex = UnityEngine.Random.Range (0, m_50MapStrs.Length);
				t_nameStr = m_50MapStrs [t_nomalBgIndex];
			} else if (t_f10 == 0) {
				int t_nomalBgIndex = UnityEngine.Random.Range (0, m_10MapStrs.Length);
				t_nameStr = m_10MapStrs [t_nomalBgIndex];
			} else if (t_f5 == 0) {
				// The integer Range(0, 2) returns 0 or 1, so each branch is taken half the time.
				int rand0 = UnityEngine.Random.Range (0, 2);
				if (rand0 > 0) {
					int t_nomalBgIndex = UnityEngine.Random.Range (0, this.m_baseMapStrs.Length);
					t_nameStr = m_baseMapStrs [t_nomalBgIndex];
				} else {
					int t_bossBgIndex = UnityEngine.Random.Range (0, m_10MapStrs.Length);
					t_nameStr = m_10MapStrs [t_bossBgIndex];
				}
			} else {
				int t_nomalBgIndex = UnityEngine.Random.Range (0, this.m_baseMapStrs.Length);
				t_nameStr = m_baseMapStrs [t_nomalBgIndex];
			}
		} else if( m_typeIngame == TYPE_INGAME.DUNGEON) {
			// Key into the dungeon table. For example, sub number 3 with difficulty 2 gives 23.
			// GetDungeonProperReinforce builds the same key.
			int subDiff = m_dungeonSubNum + m_dungeonDiffculty * 10;
			BT_DB.DungeonParam paramH = BTDataManager.Instance.GetDungeonParam (m_dungeonNum, subDiff);
			
			// MapIndex values 2 and 3 both use the third array. Any other value falls back to
			// forest_b_1.
			switch (paramH.MapIndex) {
				case 0:
					t_nameStr = this.m_base0DungeonMapStrs [m_dungeonNum];
					break;
				case 1:
					t_nameStr = this.m_base1DungeonMapStrs [m_dungeonNum];
					break;
				case 2:
					t_nameStr = this.m_base2DungeonMapStrs [m_dungeonNum];
					break;
				case 3:
					t_nameStr = this.m_base2DungeonMapStrs [m_dungeonNum];
					break;
				default:
					t_nameStr = "forest_b_1";
					break;
			}

		} else if (m_typeIngame == TYPE_INGAME.PVP) {
			t_nameStr = "lava_a_2";
		} else {
		}

		// Only these two maps set m_isFlipBoss. The comparison is ordinal, so case must match
		// exactly.
		if (string.Equals (t_nameStr, "ice_b_1", StringComparison.Ordinal) == true) {
			m_isFlipBoss = true;
		} else if (string.Equals (t_nameStr, "canyon_d_1", StringComparison.Ordinal) == true) {
			m_isFlipBoss = true;
		}

		#region pathInfo Load

		// The info JSON supplies "area", "towerpos", "pathpoint", "boxpos" and "info". The paths
		// must be reset before ResetPortal, which reads the first and last points of path 1.
		TextAsset txtAsset = Instantiate(Resources.Load(string.Format("maps/info_{0}", t_nameStr))) as TextAsset;
		IDictionary dicJson = Json.Deserialize (txtAsset.text) as IDictionary;

		IList areaList = dicJson ["area"] as IList;
		IList posList = dicJson ["towerpos"] as IList;
		IList wayList = dicJson ["pathpoint"] as IList;
		IList boxList = dicJson ["boxpos"] as IList;
		string mapInfoComments = dicJson ["info"] as string;

		m_pathC.ResetPaths (wayList, areaList);

		#endregion

		GameObject mapGo = Instantiate(Resources.Load(string.Format("maps/{0}",t_nameStr))) as GameObject;
		mapGo.transform.parent = this.m_allObjects.transform;
		// The map sits at z = 500 under the battle root.
		mapGo.transform.position = new Vector3(0f,0f,500.0f);
		this.m_map = mapGo.GetComponent<BTMap>();
		this.m_map.InitMapInfo(mapInfoComments);

		m_hero = ResetPortal (Defs.BTALLY_TYPE.ALLIANCE, TYPE_PORTAL.NORMAL);

		m_posTowerList.Clear();
		// Each entry is "x,y" split on the comma. For example, "120.5,-40" becomes (120.5, -40). A
		// part that fails TryParse becomes 0.
		for(int i = 0; i < posList.Count; i++) {
			string posStr = (string)posList[i];
			string[] splited = posStr.Split(","[0]);
			float x, y;
			float.TryParse(splited [0], out x);
			float.TryParse(splited [1], out y);
			m_posTowerList.Add(new Vector2(x, y));
		}

		// Random towers appear only on stage floors above 100, with milestones checked from
		// largest to smallest. The argument r picks the tower type (0 to 2), and the second
		// argument picks the slot.
		if (m_typeIngame == TYPE_INGAME.STAGE && t_maxStage > 100) {
			int t_f1000 = t_maxStage % 1000;
			int t_f500 = t_maxStage % 500;
			int t_f100 = t_maxStage % 100;
			int t_f50 = t_maxStage % 50;
			int t_f10 = t_maxStage % 10;

			// On a floor divisible by 1000, slots 0, 1 and 2 each get a random tower. ResetTower
			// ignores any slot the map does not define.
			if (t_f1000 == 0) {
				int r = UnityEngine.Random.Range( 0, 3 );
				ResetTower( r, 0 );

				r = UnityEngine.Random.Range( 0, 3 );
				ResetTower( r, 1 );

				r = UnityEngine.Random.Range( 0, 3 );
				ResetTower( r, 2 );
			} else if (t_f500 == 0) {
				// On a floor divisible by 500, one slot index drawn from the whole list is left
				// empty. If the drawn index is 3 or more, all three of the first slots get towers.
				int exclusive = UnityEngine.Random.Range (0, m_posTowerList.Count);
				if (exclusive != 0) {
					int r = UnityEngine.Random.Range (0, 3);
					ResetTower (r, 0);
				}
				if (exclusive != 1) {
					int r = UnityEngine.Random.Range (0, 3);
					ResetTower (r, 1);
				}
				if (exclusive != 2) {
					int r = UnityEngine.Random.Range (0, 3);
					ResetTower (r, 2);
				}
			} else if (t_f100 == 0) {
				// On a floor divisible by 100, one random slot gets a tower. On floors divisible
				// by 50, this happens with a 50% chance. On floors divisible by 10, it happens
				// with a 20% chance.
				if (m_posTowerList.Count > 0) {
					int indexPos = UnityEngine.Random.Range (0, m_posTowerList.Count);
					int r = UnityEngine.Random.Range (0, 3);
					ResetTower (r, indexPos);
				}
			} else if (t_f50 == 0) {
				if (m_posTowerList.Count > 0) {
					int indexPos = UnityEngine.Random.Range (0, m_posTowerList.Count);
					int r = UnityEngine.Random.Range (0, 100);
					if (r < 50) {
						int r2 = UnityEngine.Random.Range (0, 3);
						ResetTower (r2, indexPos);
					}
				}
			} else if (t_f10 == 0) {
				bool exampleExclusive = false;
				if (t_maxStage == 10 || t_maxStage == 20 || t_maxStage == 30) {
					exampleExclusive = true;
				}
				if (exampleExclusive == false) {
					if (m_posTowerList.Count > 0) {
						int indexPos = UnityEngine.Random.Range (0, m_posTowerList.Count);
						int r = UnityEngine.Random.Range (0, 100);
						if (r < 20) {
							int r2 = UnityEngine.Random.Range (0, 3);
							ResetTower (r2, indexPos);
						}
					}
				}
			}
		}

		// The player's minions are recalled after the player portal and path exist, because
		// spawning is anchored to the portal position.
		m_myDeckC.StartRecallMinions ();

		if (m_typeIngame == TYPE_INGAME.STAGE) {
			m_enemyC.ResetForFloor();
			int t_f100 = t_maxStage % 100;
			int t_f50 = t_maxStage % 50;
			// Floors divisible by 100 get the BOSS_100 enemy portal. Other floors divisible by 50
			// get BOSS_50. All remaining floors get the normal portal.
			if (t_f100 == 0) {
				m_enemyHero = ResetPortal (Defs.BTALLY_TYPE.ENEMY, TYPE_PORTAL.BOSS_100);
			} else if ( t_f50 == 0) {
				m_enemyHero = ResetPortal (Defs.BTALLY_TYPE.ENEMY, TYPE_PORTAL.BOSS_50);
			} else {
				m_enemyHero = ResetPortal (Defs.BTALLY_TYPE.ENEMY, TYPE_PORTAL.NORMAL);
			}

			// Boxes are repositioned unless the previous battle was a lost dungeon. The flag is
			// cleared either way, so only one stage is affected.
			if (isBeforeDungeonFail == false) {
				m_boxC.ResetBoxPos(boxList);
			}
			isBeforeDungeonFail = false;
		} else if (m_typeIngame == TYPE_INGAME.DUNGEON) {
			m_enemyC.ResetForDungeon(m_dungeonNum, m_dungeonSubNum, m_dungeonDiffculty);
			// In a dungeon, the enemy "hero" that Update watches is the boss minion. Its head is
			// turned on flipped maps.
			m_enemyHero = m_enemyC.RecallBoss(m_dungeonNum, m_dungeonSubNum, m_dungeonDiffculty);
			
			BTMinion bossM = m_enemyHero as BTMinion;
			if (bossM != null && m_isFlipBoss == true) {
				bossM.SetHead (false);
			}

			m_dungeonC.ReadyGo(m_dungeonNum, m_dungeonSubNum, m_dungeonDiffculty);
		} else if (m_typeIngame == TYPE_INGAME.PVP) {
			m_enemyC.ResetForPVP();
			m_enemyHero = ResetPortal (Defs.BTALLY_TYPE.ENEMY, TYPE_PORTAL.NORMAL);
		} else {
			
		}


		// The camera bounds come from the map size, and the camera starts at the first point of
		// path 1.
		Vector2 mapWh =  this.m_map.GetWH();
		DraggableCamera pCam = Camera.main.gameObject.GetComponent <DraggableCamera>();
		pCam.ResetMapInfo (mapWh.x, mapWh.y, m_pathC.GetPosFirstPos(1));


		m_idForAbility = 0;

		// From here on, Update checks both portals every frame.
		StartBattle();

		// FIRST_GAME_START is offered first. FIRST_STAGE50 is offered from floor 30 upward.
		// Neither is shown if a tutorial is already on screen.
		bool isTuto2Done0 = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_GAME_START);
		bool isBigger29 = t_maxStage >= 30;
		bool isTutoDone2 = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);

		if (isTuto2Done0 == false && m_tutoC.IsShow() == false) {
			m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_GAME_START, 1.0f);
		} else if (isBigger29 == true && isTutoDone2 == false && m_tutoC.IsShow() == false) {
			m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_STAGE50, 1.0f);
		}

		// Listeners are removed before adding, because Reset runs every battle and the delegates
		// would otherwise pile up. Until FIRST_STAGE50 is done, the button only opens a common
		// popup.
		if (isTutoDone2 == true) {
			_btnPvp.onClick.RemoveAllListeners ();
			_btnPvp.onClick.AddListener (delegate {
				bool isFirstPvpCleared = BTLocalUser.Instance.GetTutorialDone (TUTORIAL_INDEX.FIRST_PVP);
				if (isFirstPvpCleared == false) {
					BTGameController.Instance.m_tutoC.ShowTutorial (TUTORIAL_INDEX.FIRST_PVP, 0.03f);
				}
				
				BTGameController.Instance.m_pvpC.RequestPVPEnter ();
			});

			_tabStart.SetStateNormal ();
			_goUserInfo.gameObject.SetActive (true);
			if (m_pvpC.IsSetPvpInfo () == false) {
				_goUserInfo.Clear ();
			}
		} else {
			_btnPvp.onClick.RemoveAllListeners ();
			_btnPvp.onClick.AddListener (delegate {
				PopupManager.Instance.Show(POPUP.COMMON, 0, 35);
			});

			_tabStart.SetStateNoneID ();
			_goUserInfo.gameObject.SetActive (false);
		}

		#region Abusing Detection
		// Each check adds its own decimal digit. Relics add 1, minion level adds 10, magic level
		// adds 100 and minion reinforce adds 1000. For example, a relic and a magic hit store 101.
		// Nothing is stored when the sum is 0.
		int abusingInfo = 0;
		// 유물 털어가기
		if (BTGameController.Instance.m_relicC.IsAbusingRelics()) {
			abusingInfo += 1;
		}

		// 미니언 레벨 정리
		if (BTGameController.Instance.m_myDeckC.IsAbusingMinionLevel()) {
			abusingInfo += 10;
		}

		// 마법 레벨 업
		if (BTGameController.Instance.m_magicC.IsAbusingMagicLevel()) {
			abusingInfo += 100;
		}

		// 미니언 강화
		if (BTGameController.Instance.m_myDeckC.IsAbusingMinionReinforce()) {
			abusingInfo += 1000;
		}

		if (abusingInfo != 0) {
			BTLocalUser.Instance.SetAbusingFlag (abusingInfo);
		}

		#endregion

		// In stage mode the track restarts only when the clip has to change, so music continues
		// across floors. Dungeon and PVP always restart their track.
		if (m_typeIngame == TYPE_INGAME.STAGE) {
			if (m_myDeckC.HasMinionWithSpecailBGM () == true) {
				if (_bgm.clip != _bgm_special) {
					_bgm.Stop();
					_bgm.clip = _bgm_special;
					_bgm.Play();
				}
			} else if (this._bgm.clip != _bgm_normal) {
				_bgm.Stop();
				_bgm.clip = _bgm_normal;
				_bgm.Play();
			}
		} else if (m_typeIngame == TYPE_INGAME.DUNGEON) {
			_bgm.Stop();
			_bgm.clip = _bgm_dungeon;
			_bgm.Play();
		} else if (m_typeIngame == TYPE_INGAME.PVP) {
			_bgm.Stop();
			_bgm.clip = _bgm_pvp;
			_bgm.Play();
		} else {
			
		}
	}

	public void ResetUserInfo() {
		this._goUserInfo.Reset ();
	}

	/// <summary>
	/// Builds a portal actor. The player side always uses PortalMy, and the enemy side picks its
	/// prefab by portal type. The player portal sits at the first point of path 1 and the enemy
	/// portal at its last point. The level value is the current floor in stage mode and the table
	/// reinforce in a dungeon. In PVP it is the side's average reinforce plus one, so an average of
	/// 4 gives 5.
	/// </summary>
	private BTBaseActor ResetPortal (Defs.BTALLY_TYPE aHeroAllyIndex, TYPE_PORTAL type_portal) {
		GameObject heroGo;
		if (aHeroAllyIndex == Defs.BTALLY_TYPE.ALLIANCE) {
			heroGo = Instantiate (Resources.Load ("ingame/PortalMy")) as GameObject;
		} else if (type_portal == TYPE_PORTAL.BOSS_50) {
			heroGo = Instantiate (Resources.Load ("ingame/PortalEnemyBoss50")) as GameObject;
		} else if (type_portal == TYPE_PORTAL.BOSS_100) {
			heroGo = Instantiate (Resources.Load ("ingame/PortalEnemyBoss100")) as GameObject;
		} else {
			heroGo = Instantiate (Resources.Load ("ingame/PortalEnemy")) as GameObject;
		}
		heroGo.transform.parent = this.m_allObjects.transform;

		BTPortal hero = heroGo.GetComponent<BTPortal>();
		hero.InitInfo ();
		
		Vector2 posH;
		if (aHeroAllyIndex == Defs.BTALLY_TYPE.ALLIANCE) {
			posH = m_pathC.GetPosFirstPos(1);
		} else {
			posH = m_pathC.GetPos_AtLastPoint(1);
		}

		int maxStageH = BTLocalUser.Instance.GetCurrentFloor();

		if (this.m_typeIngame == TYPE_INGAME.STAGE) {

		} else if (m_typeIngame == TYPE_INGAME.DUNGEON) {
			maxStageH = GetDungeonProperReinforce ();
		} else if (m_typeIngame == TYPE_INGAME.PVP) {
			if (aHeroAllyIndex == Defs.BTALLY_TYPE.ALLIANCE) {
				int myAverageRein = m_myDeckC.GetAverageMinionReinforce();
				maxStageH = myAverageRein + 1;
			} else {
				int enemyAverageRein = m_pvpC.GetCurrentEnemyAverageReinforce();
				maxStageH = enemyAverageRein + 1;
			}
		} else {
		}

		hero.ResetInfo (aHeroAllyIndex, maxStageH, posH);
		m_allAlive_Actors.Add (hero);

		// On flipped maps, both portals get their head set.
		if (m_isFlipBoss == true) {
			hero.SetHead (true);
		}

		return hero;
	}
	
	/// <summary>
	/// The first argument picks the tower prefab: 0 is magic, 1 is cannon, 2 is barrack_3, and any
	/// other value logs a warning and uses barrack_1. A slot outside m_posTowerList returns before
	/// anything is instantiated. Tower level follows stage or dungeon rules; other modes use the
	/// current floor.
	/// </summary>
	void ResetTower(int dungeonIndex, int posIndex) {
		Vector2 posT = Vector2.zero;
		if (posIndex >= 0 && posIndex < m_posTowerList.Count) {
			posT = m_posTowerList[posIndex];
		} else {
			return;
		}

		string towerPrefabNameStr = string.Empty;
		switch (dungeonIndex) {
		case 0:
			towerPrefabNameStr = string.Format("towers/{0}", "tower_magic");
			break;
		case 1:
			towerPrefabNameStr = string.Format("towers/{0}", "tower_cannon");
			break;			
		case 2:
			towerPrefabNameStr = string.Format("towers/{0}", "tower_barrack_3");
			break;
		default:
			Debug.LogWarning("dungeonIndex is DISNORMAL : " + dungeonIndex);
			towerPrefabNameStr = string.Format ("towers/{0}", "tower_barrack_1");
			break;
		}

		GameObject towerGo = Instantiate(Resources.Load(towerPrefabNameStr)) as GameObject;
		towerGo.transform.parent = this.m_allObjects.transform;
		BTTower tower = towerGo.GetComponent<BTTower>();
		
		int maxStageT = BTLocalUser.Instance.GetCurrentFloor();
		if (this.m_typeIngame == TYPE_INGAME.STAGE) {
			
		} else if (m_typeIngame == TYPE_INGAME.DUNGEON) {
			maxStageT = GetDungeonProperReinforce ();
		} else {
			
		}
		
		tower.InitTowerInfo(posT, maxStageT);
		m_allAlive_Actors.Add(tower);
	}

	/// <summary>
	/// The player portal is checked first, so if both sides fall in the same frame the result is a
	/// defeat. Each result method clears m_isFighting, so it runs once.
	/// </summary>
	void Update() {
		if(m_isFighting) {
			if(!m_hero.IsAlive()) {
				Defeat_Battle();
			} else if(!m_enemyHero.IsAlive()) {
				Victory_Battle();
			}
		}
	}

	/// <summary>
	/// Post-increment, so the first call after a reset returns 100.
	/// </summary>
	public uint GetSeqIdForEnemy() {
		return m_seqIdStart++;
	}

	public TYPE_INGAME GetTypeIngame() {
		return m_typeIngame;
	}

	public int GetDungeonIndex() {
		return m_dungeonNum;
	}

	/// <summary>
	/// Prestige reset. It clears quests, deck and relics, and sets gold to exactly 10. It then
	/// raises the stored best stage (and leaderboard) if this run went further, grants 50-floor
	/// rebirth levels and may advance the quest buff. Finally it logs an analytics event and
	/// restarts from floor 1.
	/// </summary>
	public void Rebirth() {
		m_seqIdStart = 100;
		// 퀘스트 1단계 초기화
		m_questC.Clear ();

		m_myDeckC.Clear ();

		// 유물 삭제 하기
		m_relicC.Clear ();

		// 골드 10으로 초기화 하기
		BTLocalUser.Instance.ClearGold ();
		BTLocalUser.Instance.AddToken (TOKEN.GOLD, new BTDouble (10));

		int maxS = BTLocalUser.Instance.GetScore_maxStage();
		int maxThis = BTLocalUser.Instance.GetMaxThisTimeStage();
		if (maxS < maxThis) {
			BTLocalUser.Instance.SetScore_maxStage (maxThis);
			BTPlayGameManager.Instance.SendScore_MaxStage( maxThis );
		}

		int levelRS50 = BTLocalUser.Instance.GetLevel_RebirthStage50();
		
		int stage = BTLocalUser.Instance.GetCurrentFloor ();
		// Rebirth level is whole multiples of 50 floors. For example, floor 173 gives 3, and a
		// stored level of 1 then triggers the reward, stores 3 and recalculates relic effects.
		int levelRS50_CAN = stage / 50;
		levelRS50_CAN = Mathf.Max(0, levelRS50_CAN);
		bool isGetReward50 = false;
		if (levelRS50 < levelRS50_CAN) {
			isGetReward50 = true;
			BTLocalUser.Instance.SetLevel_RebirthStage50(levelRS50_CAN);
			BTGameController.Instance.m_relicC.CalcAllEffects();

			BTValueChangeDetector.Instance.Detect_Value_Int (15000, levelRS50_CAN);

		}
		
		int level_QB = BTLocalUser.Instance.GetLevel_QuestBuff();
		int level_QBN = level_QB + 1;
		BT_DB.QuestParam paramQN = BTDataManager.Instance.GetQuestInfo(level_QBN);
		// The quest buff advances at most one level per rebirth, and only when the next level's
		// condition is at or below the current floor.
		if (paramQN.BuffOenCondition <= stage) {
			BTLocalUser.Instance.SetLevel_QuestBuff(level_QBN);
		}

		int rebirthNum = BTLocalUser.Instance.GetArchievement_totalRebirth ();
		rebirthNum++;
		BTLocalUser.Instance.SetArchievement_totalRebirth (rebirthNum);

		{
			String test1 ="Rebirth";
			
			Dictionary<string, object> conditionB1 = new Dictionary<string, object>();
			
			conditionB1.Add ("stage", stage);
			conditionB1.Add ("totalnum", rebirthNum);
			Analytics.CustomEvent(test1, conditionB1);
		}

		m_questC.ReloadData ();
		int startFloor = 1;
		int deckBonus = m_myDeckC.GetBuffRebirthStageSkip();
		m_floorC.RebirthFloor(startFloor);

		BTGameController.Instance.m_tutoC.ShowRebirth (isGetReward50);
	}

	private void StartBattle() {
		m_isFighting = true;
	}

	/// <summary>
	/// Besides Update, other code can call this to end a battle as a loss. A stage loss steps back
	/// a floor. A dungeon or PVP loss reports the result, returns to stage mode and reloads the
	/// current floor after a short delay. A lost dungeon also skips the next box reset.
	/// </summary>
	public void Defeat_Battle() {
		m_isFighting = false;
		m_isPreparing = false;

		if (m_typeIngame == TYPE_INGAME.STAGE) {
			m_floorC.GoPrevFloor();
		} else if (m_typeIngame == TYPE_INGAME.DUNGEON) {
			m_dungeonC.DoneDungeon(m_dungeonNum, m_dungeonSubNum, m_dungeonDiffculty, false);
			m_typeIngame = TYPE_INGAME.STAGE;
			isBeforeDungeonFail = true;
			StartCoroutine (DelayGoCurrentFloor());
		}  else if (m_typeIngame == TYPE_INGAME.PVP) {
			m_pvpC.RequestPVPEnd(false);
			m_typeIngame = TYPE_INGAME.STAGE;
			StartCoroutine (DelayGoCurrentFloor());
		}
	}

	/// <summary>
	/// Mirrors Defeat_Battle for a win. A stage advances a floor, while a dungeon or PVP reports
	/// success and returns to the current floor.
	/// </summary>
	private void Victory_Battle() {
		m_isFighting = false;
		m_isPreparing = false;

		if (m_typeIngame == TYPE_INGAME.STAGE) {
			m_floorC.GoNextFloor();
		} else if (m_typeIngame == TYPE_INGAME.DUNGEON) {
			m_dungeonC.DoneDungeon(m_dungeonNum, m_dungeonSubNum, m_dungeonDiffculty, true);
			m_typeIngame = TYPE_INGAME.STAGE;

			StartCoroutine (DelayGoCurrentFloor());
		} else if (m_typeIngame == TYPE_INGAME.PVP) {
			m_pvpC.RequestPVPEnd(true);
			m_typeIngame = TYPE_INGAME.STAGE;
			StartCoroutine (DelayGoCurrentFloor());
		}
	}

	/// <summary>
	/// Adds skip to the stored floor and jumps there directly. It also stops the fight so Update
	/// ignores the old portals.
	/// </summary>
	public void Test_SkipStage(int skip) {
		m_isFighting = false;
		m_isPreparing = false;

		int t_currentF = BTLocalUser.Instance.GetCurrentFloor ();
		t_currentF += skip;

		BTLocalUser.Instance.SetCurrentFloor (t_currentF);
		m_floorC.Test_GoFloor (t_currentF);
	}
	

	/// <summary>
	/// WaitForSeconds uses scaled game time, so the 0.4 s delay stretches or shrinks with
	/// Time.timeScale.
	/// </summary>
	IEnumerator DelayGoCurrentFloor () {
		yield return new WaitForSeconds (0.4f);
		m_floorC.GoCurrentFloor ();
	}

	/// <summary>
	/// Called when the floor curtain closes. It reopens the head panel unless a rebuild is already
	/// pending, clears the battle and schedules Reset for the next frame.
	/// </summary>
	private void LoadFloor() {

		if (m_isResetingForNewIngame == false) {
			m_floorC.ActiveHeadPanel(true);
		}

		CleanIngame();
		
		m_isResetingForNewIngame = true;
		StartCoroutine (ResetForNewIngame());
	}

	/// <summary>
	/// Timers are stopped first so no pending TrashDone fires for a minion about to be destroyed.
	/// Destroying the root removes every pooled minion, effect and ability object, which is why the
	/// servant pool and actor lists are cleared here. Reset clears the effect and ability pools
	/// before refilling them.
	/// </summary>
	private void CleanIngame() {

		m_seqIdStart = 100;

		Stop_TimerAll();

		Destroy(m_allObjects);
		m_allObjects = new GameObject("allGameObjects");
		m_allObjects.transform.position = Vector3.zero;
		m_servantPool.Clear ();

		m_allAlive_Actors.Clear();
		m_allAliveMinions.Clear();
	}
	
	/// <summary>
	/// The dungeon parameters must be stored before the deferred Reset, which reads them for the
	/// map, enemies, towers and portal levels.
	/// </summary>
	public void PrepareForDungeon(int num, int subNum, int difficulty) {
		m_typeIngame = TYPE_INGAME.DUNGEON;
		m_dungeonNum = num;
		m_dungeonSubNum = subNum;
		m_dungeonDiffculty = difficulty;
		
		CleanIngame();

		m_floorC.ActiveHeadPanel(false);

		m_isResetingForNewIngame = true;
		StartCoroutine (ResetForNewIngame());
	}

	/// <summary>
	/// Looks up the dungeon table with the same key as Reset (sub number plus difficulty × 10) and
	/// returns its Reinforce value.
	/// </summary>
	public int GetDungeonProperReinforce() {
		int subDiff = m_dungeonSubNum + m_dungeonDiffculty * 10;
		BT_DB.DungeonParam paramH = BTDataManager.Instance.GetDungeonParam (m_dungeonNum, subDiff);

		return paramH.Reinforce;
	}

	public void PrepareForPVP() {
		m_typeIngame = TYPE_INGAME.PVP;
		
		CleanIngame();
		
		m_floorC.ActiveHeadPanel(false);
		
		m_isResetingForNewIngame = true;
		StartCoroutine (ResetForNewIngame());
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, and this coroutine waits one frame
	/// before rebuilding. It clears the pending flag first, so ReuseEffect and ReuseAbility work
	/// again during Reset.
	/// </summary>
	IEnumerator ResetForNewIngame() {
		yield return null;
		m_isResetingForNewIngame = false;

		Stop_TimerAll ();
		Reset ();
	}

	/// <summary>
	/// Spawns at the last point of path 1, 20 units lower in y. The final true argument to
	/// ResetServantInfo is what separates this from a normal spawn.
	/// </summary>
	public BTBaseActor SpawnDungeonBoss(Defs.BTALLY_TYPE ally, BTMinionData mbi) {
		BTMinion servant = this.UseServant (mbi._index);

		Vector2 posSpawn = this.m_pathC.GetPos_AtLastPoint (1);
		posSpawn.y -= 20;

		servant.SetHead (ally == Defs.BTALLY_TYPE.ENEMY);
		servant.ResetServantInfo (ally, null, mbi, posSpawn, true);
		
		servant.TransiteSpawn ();
		
		return servant;
	}

	/// <summary>
	/// Spawn base is the spawner's position, or the side's portal when there is no spawner. The x
	/// offset of 50–80 is negated for non-player sides unless the map is flipped, and the y offset
	/// of 50–80 flips sign when g_bit is above 0. For example, an enemy portal at (0,0) with x 60,
	/// y 70 and g_bit 0.3 spawns at (-60,-70). The same offset is stored through SetOffsetPath.
	/// </summary>
	public BTMinion SpawnMinion(Defs.BTALLY_TYPE ally, BTMinionData mbi, bool isPvpEnemy = false, int numberPvp = 0, BTBaseActor spawner = null, bool isSummon = false) {
		Vector2 posSpawn;
		if (spawner == null) {
			if (ally == Defs.BTALLY_TYPE.ALLIANCE) {
				posSpawn = m_hero.GetPos ();
			} else {
				posSpawn = m_enemyHero.GetPos ();
			}
		} else {
			posSpawn = spawner.GetPos ();
		}

		float g_randomX = UnityEngine.Random.Range(50f, 80f);
		if (ally != Defs.BTALLY_TYPE.ALLIANCE && m_isFlipBoss == false) {
			g_randomX *= -1;
		}
		float g_randomY = UnityEngine.Random.Range(50f, 80f);
		float g_bit = UnityEngine.Random.Range(-1f, 1f);
		if (g_bit > 0) {
			g_randomY *= -1;
		}

		BTMinion servant = this.UseServant (mbi._index);
		if (isSummon == true) {
			servant.SetNoEffectRelic();
		}
		servant.SetOffsetPath(new Vector2(g_randomX, g_randomY));
		posSpawn.x += g_randomX;
		posSpawn.y += g_randomY;

		servant.SetHead (ally == Defs.BTALLY_TYPE.ENEMY);
		servant.ResetServantInfo (ally, null, mbi, posSpawn, false);

		servant.TransiteSpawn ();

		if (isPvpEnemy == true) {
			servant.SetIngmaeMenuElement (true, numberPvp);
		}

		return servant;
	}

	/// <summary>
	/// Places the minion exactly at posSpawn with no random offset and no path offset.
	/// </summary>
	public BTMinion SpawnInstanceMinion(Defs.BTALLY_TYPE ally, BTMinionData mbi, Vector2 posSpawn) {
		BTMinion servant = this.UseServant (mbi._index);
		servant.SetHead (ally == Defs.BTALLY_TYPE.ENEMY);
		servant.ResetServantInfo (ally, null, mbi, posSpawn, false);
		servant.TransiteSpawn ();
		return servant;
	}

	/// <summary>
	/// True for either side's portal or for a dungeon boss held in m_enemyHero.
	/// </summary>
	public bool IsHero(BTBaseActor test) {
		if (test == this.m_hero || test == this.m_enemyHero) {
			return true;
		}
		return false;
	}

	public BTBaseActor GetHero() {
		return this.m_hero;
	}

	public BTBaseActor GetEnemyHero() {
		return this.m_enemyHero;
	}

	/// <summary>
	/// Returns the live list itself, so callers see and change the same list these queries scan.
	/// </summary>
	public List<BTBaseActor> Get_AllAliveActors() { return this.m_allAlive_Actors;	}

	public List<BTMinion> Get_AllAliveMinions() { return this.m_allAliveMinions;	}

	public void RemoveActor_fromAllAliveActors(BTBaseActor ba) {
		m_allAlive_Actors.Remove(ba);
	}

	public void Remove_Minion_AllAliveMinions(BTMinion minion) {
		m_allAliveMinions.Remove(minion);
	}

	public void AddActor_fromAllAliveActors(BTBaseActor ba) {
		this.m_allAlive_Actors.Add(ba);
	}

	public void Add_Minion_AllAliveMinions(BTMinion minion) {
		this.m_allAliveMinions.Add(minion);
	}

	/// <summary>
	/// Expects a BTMinion and returns its tower guard only when the minion is a guard; otherwise it
	/// returns null.
	/// </summary>
	public BTTowerGuard GetTower_fromActor(BTBaseActor actor) {
		BTMinion casted = actor as BTMinion;
		
		if (casted.IsGuard()) {
			BTTowerGuard returnValue = casted.GetTowerGuard();

			return returnValue;
		} else {
			return null;
		}
	}

	private bool IsOnArea(Vector2 pos) {
		return m_pathC.IsOnArea(pos);
	}

	public bool IsFighting() {
		return this.m_isFighting;
	}

	public bool IsPreparing() {
		return this.m_isPreparing;
	}

	public Vector2 GetPosZero(int num) {
		return m_pathC.GetPos_AtPoint(num);
	}

	public Vector2 GetPosLast(int num) {
		return m_pathC.GetPos_AtLastPoint(num);
	}

	/// <summary>
	/// Follows the furthest path point any player minion has reached, clamped to the path's range.
	/// With no player minions it returns point 0.
	/// </summary>
	public Vector2 GetCameraPos() {
		int totalPoints = m_pathC.GetCountPoints ();
		int heroIndex = 0;

		foreach (BTMinion mi in m_allAliveMinions) {
			if (mi.IsAlliance ()) {
				int inxT = mi.GetLastPointIndex ();
				inxT = Mathf.Clamp (inxT, 0, totalPoints - 1);
				if (heroIndex < inxT) {
					heroIndex = inxT;
				}
			} 
		}

		return m_pathC.GetPos_AtPoint (heroIndex);
	}

	/// <summary>
	/// A player-side attacker gets the enemy minion with the lowest path index; an enemy-side
	/// attacker gets the highest. Strict comparisons keep the first found on ties. For example,
	/// with indexes 3, 7 and 5, a player attacker gets 3 and an enemy attacker gets 7. For an enemy
	/// attacker, minions at index 0 never beat the starting value of 0.
	/// </summary>
	public bool GetLastPos_EnemyMinion(BTBaseActor attacker, out Vector2 pos) {
		
		int totalPoints = m_pathC.GetCountPoints ();
		int severestIndex = 0;
		int severestReverseIndex = int.MaxValue;
		BTMinion severest = null;
		bool isAlliance = attacker.IsAlliance ();
		
		foreach (BTMinion mi in m_allAliveMinions) {
			
			if (isAlliance) {
				if (IsEnemy (attacker, mi)) {
					int inxT = mi.GetLastPointIndex ();
					inxT = Mathf.Clamp (inxT, 0, totalPoints - 1);
					if (severestReverseIndex > inxT) {
						severestReverseIndex = inxT;
						severest = mi;
					}
				}
			} else {
				if (IsEnemy (attacker, mi)) {
					int inxT = mi.GetLastPointIndex ();
					inxT = Mathf.Clamp (inxT, 0, totalPoints - 1);
					if (severestIndex < inxT) {
						severestIndex = inxT;
						severest = mi;
					}
				}
			}
		}

		if (severest != null) {
			pos = severest.GetPos ();
			return true;
		}
		pos = Vector2.zero;
		return false;
	}

	public void Start_Timer (GameObject target, string func, float dur, bool isLoop = false, System.Object userData = null) {
		// Timers call func by name on target and pass userData. TrashDone is scheduled this way with
		// the minion as its argument.
		this.m_timerC.Start_Timer (target, func, dur, isLoop, userData);
	}

	public void Stop_TimerAll() {
		m_timerC.Stop_TimerAll ();
	}


	public void Stop_TimerAll(GameObject target) {
		this.m_timerC.Stop_TimerAll (target);
	}
	public void Stop_Timer(GameObject target, string func, System.Object obj = null) {
		this.m_timerC.Stop_Timer (target, func, obj);
	}

	/// <summary>
	/// Only an ally state of -1 counts as an enemy; every other value means not an enemy.
	/// </summary>
	public bool IsEnemy(BTBase caller, BTBase other) {
		int allyValue = m_allyC.GetAllyState (caller, other);
		if (allyValue == -1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts at a random index and wraps around, visiting each minion once. With 5 minions and r =
	/// 3, the order is 3, 4, 0, 1, 2. With an empty list, the loop doesn't run and the method
	/// returns false.
	/// </summary>
	public bool DetectRandomEnemy (BTBaseActor caller, bool isInDetectArea, out BTBaseActor target) {
		target = null;
		
		int r = UnityEngine.Random.Range (0, m_allAliveMinions.Count);
		int maxCount = m_allAliveMinions.Count;
		BTMinion mini;
		for (int i = 0; i < maxCount; i++) {
			
			int t_r = (r + i) % maxCount;
			mini = m_allAliveMinions [t_r] as BTMinion;
			
			if (mini.isDetectable () == false) {
				continue;
			}
			
			if (isInDetectArea == true) {
				if (caller.IsOn_reachDetect (mini) == false) {
					continue;
				}
			}
			
			if (IsEnemy (caller, mini) == true) {
				target = mini;
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns the first enemy minion in list order that is detectable and in reach. After that it
	/// falls back to a portal: m_enemyHero is tried only when m_hero is not the caller's enemy.
	/// </summary>
	public bool DetectEnemyMinion (BTBaseActor caller, out BTBaseActor target) {
		target = null;

		foreach (BTMinion mi in m_allAliveMinions) {

			if (mi.isDetectable () == false) {
			
			} else if (IsEnemy (caller, mi) == true && caller.IsOn_reachDetect (mi) == true) {
				target = mi;
				return true;
			}
		}

		if (m_hero != null && IsEnemy (caller, m_hero) == true) {
			if (m_hero.isDetectable () == false) {
				
			} else if (caller.IsOn_reachDetect (m_hero) == true) {
				target = m_hero;
				return true;
			}
		} else if (m_enemyHero != null && IsEnemy (caller, m_enemyHero) == true && m_enemyHero.isDetectable () == true && caller.IsOn_reachDetect (m_enemyHero) == true) {
			target = m_enemyHero;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Nearest enemy actor, excluding towers, undetectable actors and the exclusives. Distance
	/// comes from Formula.LengthDoubleVector2 and must be below the caller's GetReach_DetectDouble
	/// value, so both share one scale.
	/// </summary>
	public bool DetectClosestEnemy (BTBaseActor caller, out BTBaseActor target, List<BTBaseActor> exclusives = null) {
		bool isExist = false;
		float minDist = float.MaxValue;
	
		Vector2 pos = caller.GetPos();
		float detDobV2 = caller.GetReach_DetectDouble();
		target = null;
		
		foreach (var mi in m_allAlive_Actors) {

			if (mi.IsTower () == true) {

			} else if (mi.isDetectable () == false) {
				
			} else if (exclusives != null && exclusives.Contains(mi) == true) {
				
			} else if (IsEnemy(caller, mi) == true) {
				
				float tt = Formula.LengthDoubleVector2(pos, mi.GetPos());
				if (tt < detDobV2) {
					if (tt < minDist) {
						minDist = tt;
						target = mi;
						isExist = true;
					} 
				} 
			}
		}
		
		return isExist;
	}

	/// <summary>
	/// Returns the first enemy in list order whose circle overlaps the caller's attack circle, not
	/// the nearest one.
	/// </summary>
	public bool DetectAnyAttackableEnemy (BTMinion callerM, out BTBaseActor target, List<BTBaseActor> exclusives = null) {

		target = null;

		foreach (var mi in m_allAlive_Actors) {

			if (mi.IsTower () == true) {
				
			} else if (mi.isDetectable () == false) {

			} else if (exclusives != null && exclusives.Contains(mi) == true) {

			} else if (IsEnemy(callerM, mi) == true) {
				if (callerM.IsOverlap_attackCircle_enemyCircle (mi) == true) {
					target = mi;
					return true;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns the first detectable enemy minion with m_isProvoke set whose LengthDoubleVector2
	/// value is under the fixed 122500, regardless of the caller's own reach.
	/// </summary>
	public BTBaseActor DetectProvokeEnemyMinion(BTBaseActor caller) {
		
		foreach (var mi in m_allAliveMinions) {
			
			if (mi.IsTower() == true) {
				
			} else if (mi.isDetectable () == false) {

			} else if (IsEnemy(caller, mi) == true && mi.m_isProvoke == true) {

				float tt = Formula.LengthDoubleVector2(caller.GetPos(), mi.GetPos());
				if (tt < 122500f) {
					return mi;
				} 	
				
			}
		}
		
		return null;
	}

	/// <summary>
	/// Lowest current HP among enemies in detect range. The first candidate sets the baseline, and
	/// later ones replace it only when strictly lower, so ties keep the earlier actor.
	/// </summary>
	public bool DetectWeekestEnemy(BTBaseActor caller, out BTBaseActor target) {
		bool isExist = false;
		bool isFirst = false;
		BTDouble minHP = new BTDouble(0);
		
		Vector2 pos = caller.GetPos();
		float detDobV2 = caller.GetReach_DetectDouble();
		target = null;
		
		foreach (var mi in m_allAlive_Actors) {
			
			if (mi.IsTower() == true) {
				
			} else if (mi.isDetectable () == false) {
				
			} else if (IsEnemy(caller, mi) == true) {
				
				float tt = Formula.LengthDoubleVector2(pos, mi.GetPos());
				if (tt < detDobV2 ) {
					
					BTDouble pHP = mi.Get_CurrentHp();
					if (isFirst == true) {
						if (pHP.IsLess (minHP)) {
							minHP.AssignNumer (pHP);
							target = mi;
							isExist = true;
						}
					} else {
						isFirst = true;
						minHP.AssignNumer (pHP);
						target = mi;
						isExist = true;
					}
				} 
			}
		}
		
		return isExist;
	}


	/// <summary>
	/// Has no distance limit. Only minions count, and dungeon bosses are skipped. The &lt;=
	/// comparison lets a later minion of equal rank replace the earlier one, so the last of the
	/// highest rank wins.
	/// </summary>
	public bool DetectStrongestEnemy_Global(BTBaseActor caller, out BTBaseActor target) {
		bool isExist = false;

		int highestP = 0;
		target = null;
		
		foreach (var mi in m_allAlive_Actors) {
			
			if (mi.IsTower() == true) {
				
			} else if (mi.isDetectable () == false) {
				
			} else if (IsEnemy(caller, mi) == true) {
				
				var pmi = mi as BTMinion;
				if (pmi != null) {
					if (pmi.IsDungeonBoss () == true) {
						continue;
					}

					if (highestP <= pmi.m_rank) {
						highestP = pmi.m_rank;
						target = mi;
						isExist = true;
					}
				}
			}
		}
		
		return isExist;
	}

	/// <summary>
	/// Returns the first enemy tower in reach. If none is found, it uses the same portal fallback
	/// as DetectEnemyMinion.
	/// </summary>
	public bool DetectFacility(BTBaseActor caller, out BTBaseActor target) {

		target = null;
		
		foreach (var mi in m_allAlive_Actors) {
			
			if (mi.isDetectable () == false) {

			} else if (IsEnemy(caller, mi) == true && mi.IsTower () == true && caller.IsOn_reachDetect (mi) == true) {
				target = mi;
				return true;
			}
		}

		if (IsEnemy (caller, m_hero) == true) {
			if (caller.IsOn_reachDetect (m_hero) == true) {
				target = m_hero;
				return true;
			}
		} else if (IsEnemy (caller, m_enemyHero) == true && caller.IsOn_reachDetect (m_enemyHero) == true) {
			target = m_enemyHero;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Nearest enemy tower within the caller's detect range, using the same distance scale as
	/// DetectClosestEnemy.
	/// </summary>
	public bool DetectClosestFacility(BTBaseActor caller, out BTBaseActor target) {
		bool isExist = false;
		float minDist = float.MaxValue;

		Vector2 pos = caller.GetPos();
		float detDobV2 = caller.GetReach_DetectDouble();
		target = null;
		
		foreach (var mi in m_allAlive_Actors) {
			
			if (mi.isDetectable () == false) {
				
			} else if (IsEnemy (caller, mi) == true && mi.IsTower () == true) {
				float tt = Formula.LengthDoubleVector2 (pos, mi.GetPos ());
				if (tt < detDobV2) {
					if (tt < minDist) {
						target = mi;
						minDist = tt;
						isExist = true;
					}
				}
			}
		}

		return isExist;
	}

	/// <summary>
	/// Nearest non-enemy actor at any distance, including towers and portals. The caller and
	/// exclusiveActor are skipped.
	/// </summary>
	public bool DetectClosestAlliance(BTBaseActor caller, out BTBaseActor target, BTBaseActor exclusiveActor = null) {
		
		bool isExist = false;
		float minDist = float.MaxValue;

		Vector2 pos = caller.GetPos();
		target = null;
		
		foreach (var mi in m_allAlive_Actors) {
			
			if (exclusiveActor != null && exclusiveActor == mi) {

			} else if (caller == mi) {

			} else if (mi.isDetectable () == false) {
				
			} else if (IsEnemy(caller, mi) == false) {
				
				float tt = Formula.LengthDoubleVector2(pos, mi.GetPos());
				if (tt < minDist) {
					minDist = tt;
					target = mi;
					isExist = true;
				}
			}
		}
		
		return isExist;
	}

	/// <summary>
	/// Picks the in-reach allied minion with the largest GetSubHP value. Only values bigger than
	/// the starting zero can be chosen.
	/// </summary>
	public bool DetectDamagedAlliance(BTBaseActor caller, out BTBaseActor target) {
		
		bool isExist = false;
		target = null;
		BTDouble minHP = new BTDouble(0);
		
		foreach (var mi in m_allAliveMinions) {
			
			if (caller == mi) {

			} else if (mi.isDetectable () == false) {
				
			} else if (IsEnemy(caller, mi) == false && caller.IsOn_reachDetect (mi) == true) {
				
				BTDouble pHP = mi.GetSubHP();
				
				if (pHP.IsBigger(minHP)) {
					minHP.AssignNumer(pHP);
					target = mi;
					isExist = true;
				}
			}
		}
		
		return isExist;
	}

	/// <summary>
	/// Same rotated walk as DetectRandomEnemy, but it returns the first detectable non-enemy
	/// minion.
	/// </summary>
	public bool DetectRandomAlliance (BTBaseActor caller, bool isInDetectArea, out BTBaseActor target) {
		target = null;

		int r = UnityEngine.Random.Range (0, m_allAliveMinions.Count);
		int maxCount = m_allAliveMinions.Count;
		BTMinion mini;
		for (int i = 0; i < maxCount; i++) {

			int t_r = (r + i) % maxCount;
			mini = m_allAliveMinions [t_r] as BTMinion;

			if (mini.isDetectable () == false) {
				continue;
			}

			if (isInDetectArea == true) {
				if (caller.IsOn_reachDetect (mini) == false) {
					continue;
				}
			}

			if (IsEnemy (caller, mini) == false) {
				target = mini;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Like DetectClosestEnemy, except towers are included and there is no exclusion list.
	/// </summary>
	public bool Get_Best_Enemy (BTBaseActor caller, out BTBaseActor target) {

		m_hubo_target.Clear ();

		bool isExist = false;
		Vector2 pos = caller.GetPos ();
		float minDist = float.MaxValue;
		float detDobV2 = caller.GetReach_DetectDouble ();
		target = null;

		foreach (var mi in m_allAlive_Actors) {
			if (mi.isDetectable () == false) {
				
			} else if (IsEnemy (caller, mi) == true) {
				float tt = Formula.LengthDoubleVector2 (pos, mi.GetPos ());
				if (tt < detDobV2 && tt < minDist) {
					isExist = true;
					target = mi;
					minDist = tt;
				} 
			}
		}

		return isExist;
	}

	public BTBaseActor GetMyTarget(BTBaseActor my) {

		return my.GetTarget ();
	}

	public void SetMyTarget(BTBaseActor my, BTBaseActor hubo) {

		my.SetTarget (hubo);
	}

	public void Attack_Direct (BTBaseActor attacker, BTBaseActor target, int atkF, int atkJ, bool isMagic) {

		if (target == null) {
			return;
		}

		target.ApplyDamage (attacker, atkF, atkJ, isMagic);
	}
	/// <summary>
	/// With isOnlyEnemy false, every actor overlapping the attacker's attack circle is hit
	/// regardless of side.
	/// </summary>
	public void Attack_Broad (BTBaseActor attacker, int atkF, int atkJ,  bool isMagic, bool isOnlyEnemy = true) {

		foreach (BTBaseActor target in m_allAlive_Actors) {

			if (isOnlyEnemy) {

				if (IsEnemy (attacker, target) == true) {

					if (attacker.IsOverlap_attackCircle_enemyCircle (target)) {
						target.ApplyDamage (attacker, atkF, atkJ, isMagic);
					}

				}
			} else {
				if (attacker.IsOverlap_attackCircle_enemyCircle (target)) {
					target.ApplyDamage (attacker, atkF, atkJ, isMagic);
				}
			}
		}
	}

	/// <summary>
	/// Hits actors whose circle of m_radiusSelf overlaps the circle at pos with the given radius.
	/// isExceptPortal skips both portals (and a dungeon boss held in m_enemyHero). This overload
	/// applies damage without an attacker.
	/// </summary>
	public void Attack_Broad_object(BTBase spawner, int atkF, int atkJ, bool isMagic, Vector2 pos, float radius, bool isOnlyEnemy = true, bool isExceptPortal = false) {
		
		foreach (var target in m_allAlive_Actors) {
			
			if (isOnlyEnemy) {
				if (IsEnemy (spawner, target) == true) {
					if (isExceptPortal == true) {
						if (IsHero(target) == true) {
							continue;
						}
					}

					if (Formula.OverlapCircle_inCircle (pos, radius, target.GetPos (), target.m_radiusSelf) == true) {
						target.ApplyDamage (atkF, atkJ, isMagic);
					}
				}
			} else {

				if (isExceptPortal == true) {
					if (IsHero(target) == true) {
						continue;
					}
				}

				if (Formula.OverlapCircle_inCircle (pos, radius, target.GetPos (), target.m_radiusSelf) == true) {
					target.ApplyDamage (atkF, atkJ, isMagic);
				}
			}
		}
	}

	/// <summary>
	/// Pre-warms the pool with one inactive, initialised minion. Indexes above the data table's
	/// maximum are ignored.
	/// </summary>
	public void AddServantToPool (int minionIndex) {
		int maxIdex = BTDataManager.Instance.GetMinionMaxIndex();
		if (maxIdex < minionIndex) {
			return;
		}

		if (m_servantPool.ContainsKey(minionIndex) == false) {
			m_servantPool.Add(minionIndex, new Stack <GameObject>());
		}
		
		Stack <GameObject> pool = m_servantPool [minionIndex];

		string namePath = string.Format ("minions/minion_{0}", minionIndex);
		GameObject prefab = Resources.Load(namePath) as GameObject;
		GameObject newGo = GameObject.Instantiate (prefab);
		newGo.SetActive(false);
		newGo.transform.parent = this.m_allObjects.transform;
		BTMinion newServant = newGo.GetComponent<BTMinion>();
		
		newServant.InitMinionInfo (minionIndex);

		pool.Push(newGo);
	}

	/// <summary>
	/// Takes the actor out of the live lists at once, so queries stop finding it. A minion returns
	/// to its pool immediately when trashDuration is 0 or less; otherwise a timer calls TrashDone
	/// by name later. Non-minion actors are only removed.
	/// </summary>
	public void TrashServant (int index, BTBaseActor actor, float trashDuration) {

		RemoveActor(actor);

		BTMinion casted = actor as BTMinion;
		if (casted != null) {
            if (trashDuration <= 0) {
                this.TrashDone(casted);
            }else {
                this.Start_Timer(this.gameObject, "TrashDone", trashDuration, false, casted);
            }
		}
	}

	/// <summary>
	/// The pool entry for the minion's index exists because UseServant creates it. Timers on the
	/// object are stopped before it is deactivated.
	/// </summary>
	public void TrashDone(BTMinion minion) {
		var pool = m_servantPool [minion.GetIndex ()];
		pool.Push (minion.gameObject);
		Stop_TimerAll (minion.gameObject);
		minion.gameObject.SetActive (false);
	}

	public void RemoveActor(BTBaseActor actor) {
		m_allAlive_Actors.Remove (actor);

		BTMinion holder = actor as BTMinion;
		if (holder != null) {
			this.m_allAliveMinions.Remove (holder);
		}
	}

	/// <summary>
	/// Gold for killing an enemy of the player's portal starts from the quest controller's
	/// per-second reward multiplied by 50, then is shifted down one unit. Any result of 10 or less
	/// is raised to exactly 10.
	/// </summary>
	public void CheckRewardKillEnemy(BTBaseActor actor) {

		if (IsEnemy (m_hero, actor) == true) {
			
			BTDouble rewardGold = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec ();
			rewardGold.Multiple (50);
			rewardGold.ShiftUnitDown(1);
			if (rewardGold.IsLessEqual(new BTDouble(10))) {
				rewardGold.AssignIntNum(10);
			}

			// 골드 지급받는다
			BTLocalUser.Instance.AddToken(TOKEN.GOLD, rewardGold);
		}
	}

	/// <summary>
	/// Does nothing in PVP. For minions on the player's side, a recall is reserved with the value
	/// 18.
	/// </summary>
	public void ReserveReborn (BTBaseActor minion) {

		if (m_typeIngame == TYPE_INGAME.PVP) {
			return;
		}

		if (IsEnemy (this.m_hero, minion) == true) {
		} else {
			this.m_myDeckC.ReserveRecallMinion (minion.GetID(), 18);
		}
	}

	/// <summary>
	/// Pops a pooled instance and reactivates it, or instantiates and initialises a new one under
	/// m_allObjects. Either way it is registered in the live lists; with isHero set, it goes into
	/// the actor list only. Indexes above the table maximum return null.
	/// </summary>
	public BTMinion UseServant (int minionIndex, bool isHero = false) {
		int maxIdex = BTDataManager.Instance.GetMinionMaxIndex();
		if (maxIdex < minionIndex) {
			return null;
		}

		if (m_servantPool.ContainsKey(minionIndex) == false) {
			m_servantPool.Add(minionIndex, new Stack <GameObject>());
		}

		Stack <GameObject> pool = m_servantPool [minionIndex];
		GameObject rObj;
		BTMinion rServant;

		if (pool.Count != 0) {

			rObj = pool.Pop();		
			rObj.SetActive(true);
			rServant = rObj.GetComponent<BTMinion>();

		} else {

			string namePath = string.Format ("minions/minion_{0}", minionIndex);
			GameObject prefab = Resources.Load(namePath) as GameObject;
			rObj = GameObject.Instantiate (prefab);
			rObj.transform.parent = this.m_allObjects.transform;
			rServant = rObj.GetComponent<BTMinion>();

			rServant.InitMinionInfo (minionIndex);
		}


		m_allAlive_Actors.Add (rServant);
		if (isHero == false) {
			m_allAliveMinions.Add (rServant);
		}

		return rServant;
	}

	/// <summary>
	/// Returns null while a rebuild is pending, because the pooled objects belong to the battle
	/// root being replaced. An empty pool is refilled before popping.
	/// </summary>
	public BTEffect ReuseEffect () {
		if (this.m_isResetingForNewIngame == true) {
			return null;
		}

		if (m_effectPool.Count <= 0) {
			Debug.Log ("BTEffect 풀이 좀 모자란다...");
			this.LoadEffect (5);
		}
		BTEffect effect = m_effectPool.Pop ();
		effect.gameObject.SetActive (true);
		return effect;
	}

	/// <summary>
	/// Instantiates the "ability/effect" prefab inactive under m_allObjects, initialises each
	/// instance and pushes it onto the effect pool.
	/// </summary>
	private void LoadEffect(int num) {

		GameObject prefab = Resources.Load("ability/effect") as GameObject;
		for( int i = 0; i < 48; ++i ) {
			GameObject go = GameObject.Instantiate (prefab);
			go.transform.SetParent (m_allObjects.transform);
			go.SetActive(false);
			
			BTEffect info = go.GetComponent<BTEffect>();
			info.InitInfo ();
			
			m_effectPool.Push (info);
		}	
	}

	/// <summary>
	/// Deactivates the effect and returns it to the stack for ReuseEffect.
	/// </summary>
	public void TrashEffect(BTEffect effect) {

		effect.gameObject.SetActive(false);
		m_effectPool.Push(effect);
	}

	/// <summary>
	/// Same rules as ReuseEffect: null while a rebuild is pending, and the pool is topped up with 3
	/// more when empty.
	/// </summary>
	public BTAbility ReuseAbility () {

		if (this.m_isResetingForNewIngame == true) {
			return null;
		}

		if (this.m_abilityPool.GetCount () <= 0) {
			this.LoadBTAbility (3);
			Debug.Log ("Ability 풀이 좀 모자란다...");
		}

		var rObj = this.m_abilityPool.ReuseItem ();
		rObj.gameObject.SetActive (true);
		return rObj;
	}

	public void TrashAbility(BTAbility ability) {
		
		this.m_abilityPool.TrashItem (ability.gameObject, ability);
	}

	public int GetAbilityId() {
		this.m_idForAbility += 1;
		return this.m_idForAbility;
	}

	/// <summary>
	/// Creates num instances of "ability/Ability" under the battle root and hands each to the pool
	/// script.
	/// </summary>
	private void LoadBTAbility(int num) {
		
		GameObject prefab = Resources.Load("ability/Ability") as GameObject;
		for( int i = 0; i < num; ++i ) {
			GameObject go = GameObject.Instantiate (prefab);
			go.transform.parent = this.m_allObjects.transform; 

			BTAbility info = go.GetComponent<BTAbility>();
			this.m_abilityPool.AddItemsToPool (go, info);
		}	
	}
	

	public bool IsLoadedAdmob() {
		return _interstitial.IsLoaded ();
	}

	/// <summary>
	/// Shows the interstitial and then immediately asks for the next one, so IsLoadedAdmob can
	/// become true again.
	/// </summary>
	public void ShowAdmob() {
		_interstitial.Show ();

		this.RequestInterstitial ();
	}

	/// <summary>
	/// The InterstitialAd object is created once and reused; each call only issues a new load
	/// request.
	/// </summary>
	private void RequestInterstitial()
	{
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";
		
		// Initialize an InterstitialAd.
		if (_interstitial == null) {
			_interstitial = new InterstitialAd(adUnitId);
		}
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Send the request to load the ad.
		_interstitial.LoadAd(request);
	}
}
