/*
 * Runs the client side of PVP: entering the league, matching, starting and ending battles, and
 * loading records and rankings. Request methods call BTLambdaAPI, and the matching Response
 * methods store the server's values. Those methods publish the values to BTValueChangeDetector
 * under the key 3000 plus an index and refresh the BTPvp menu. Countdowns for ticket refill,
 * battle length and enemy magic casts run in BTUpgradeController slots that use the same indices.
 * CompleteMethod and UpdateMethod react to those slots. Init must run first, because it creates
 * the lists and fetches _upgradeC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Tacticsoft;
using System;
using System.Text;

/// <summary>
/// One enemy entry parsed from an "index:level" pair in a match response. For minions and relics
/// the second number is the reinforce value the opponent sent.
/// </summary>
public class PvpEnemyData {
	public int _index;
	public int _level;

	public PvpEnemyData(int index, int level) {
		_index = index;
		_level = level;
	}
}

public class PvpRecord {
	public string _recordId;

	public string _enemyId;
	public string _enemyName;
	public int _enemyGround;
	public int _enemyRating;

	public bool _isAttack;
	public bool _isVictory;

	public bool _canMatch;

	/// <summary>
	/// Sort key for records. FlagLoadedRecord orders records from the smallest value to the
	/// largest.
	/// </summary>
	public int _diffTime;

	public bool _isRevenged;
	public bool _isRevengeVictory;

	public PvpRecord(string recordId, string enemyId, string enemyName, int enemyGround, int enemyRating, bool isAttack, 
		bool isVictory, bool canMatch, int diffTime, bool isRevenged, bool isRevengeVictory) {
		_recordId = recordId;

		_enemyId = enemyId;
		_enemyName = enemyName;
		_enemyGround = enemyGround;
		_enemyRating = enemyRating;

		_isAttack = isAttack;
		_isVictory = isVictory;

		_canMatch = canMatch;

		_diffTime = diffTime;

		_isRevenged = isRevenged;
		_isRevengeVictory = isRevengeVictory;
	}
}

public class PvpRanking {
	public string _uid;
	public string _name;
	public int _rating;
	public int _winNum;
	public int _loseNum;

	public PvpRanking(string uid, string name, int rating, int winNum, int loseNum) {
		_uid = uid;
		_name = name;
		_rating = rating;
		_winNum = winNum;
		_loseNum = loseNum;
	}
}

/// <summary>
/// Also serves as the data source for both the record table and the ranking table.
/// </summary>
public class BTPVPController : MonoBehaviour, ITableViewDataSource {
	#region VALUE_CHANGE_DETECT
	/// <summary>
	/// Each index names an _upgradeC countdown slot, or a detector key when 3000 is added to it.
	/// For example, INDEX_TICKET is published under key 3002.
	/// </summary>
	private const int INDEX_RATING = 1;
	private const int INDEX_TICKET = 2;
	private const int INDEX_REMAIN_TIME = 3;
	private const int INDEX_ING_TIME = 4;
	private const int INDEX_LEAGUE_GROUND = 5;

	private const int INDEX_ENEMY_MAGIC_SPAWN = 6;
	#endregion

	#region RECORD
	public TableViewCell	m_recordCellPrefab;
	public TableView		m_recordTableView;
	#endregion

	#region RANKING
	public  TableViewCell	m_rankingCellPrefab;
	public  TableView		m_rankingTableView;
	#endregion

	/// <summary>
	/// Bounds in seconds for the random gap before each enemy magic cast. UnityEngine.Random.Range
	/// with floats can return any value from 1 to 8.
	/// </summary>
	private const float TIME_MIN_SPAWN_MAGIC = 1f;
	private const float TIME_MAX_SPAWN_MAGIC = 8f;

	public GameObject m_goLeague;
	public GameObject m_goRanking;
	public GameObject m_goRecord;

	public TopMenuPvpRanking _topMenuPvpRanking;
	public GameObject		 m_rankingGuide;

	private bool _isMatched;
	/// <summary>
	/// Number of match attempts since the last battle start. It is sent with each match request and
	/// reset in RequestPVPStart.
	/// </summary>
	private int _numMatch;

	#region LEAGUE
	private bool _isSetPvpInfo;

	public int _ground;
	public int _rating;
	public int _tickets;
	public int _winNum;
	public int _loseNum;
	public int _leagueVer;
	public int _secCloseLeague;
	public int _winRating;
	public int _loaseRating;
	#endregion

	private bool _isInfoLoaded;

	#region INFO
	private string _enemyUid;
	private string _enemyName;
	private int _enemyRating;
	private int _enemyGround;
	private int _enemyWinNum;
	private int _enemyLoseNum;
	private int _enemyLeagueVer;
	#endregion

	#region UPGRADE
	private BTUpgradeController _upgradeC;
	#endregion

	#region LOADING
	public BTLoadingPVP _loadingPvp;
	#endregion

	#region PVP
	public BTPvp _pvpMenu;
	#endregion

	#region ENEMY_INFO
	public List<PvpEnemyData> _pvpMinions;
	public List<PvpEnemyData> _pvpRelics;
	public List<PvpEnemyData> _pvpMagics;
	#endregion

	#region RECORD
	public List<PvpRecord> _pvpRecords;
	#endregion

	#region RANKING
	public List<PvpRanking> _pvpRankings;
	#endregion

	#region BOOL
	private bool _isLoadedRecord;
	private bool _isLoadedRanking;
	#endregion

	#region CONTROLL_MAGIC
	public BtnMagic[] 			_pvpEnemyMagicButtons;

	/// <summary>
	/// Position of the next enemy magic to cast. It indexes both _pvpMagics and
	/// _pvpEnemyMagicButtons.
	/// </summary>
	private int _fireEnemyMagicIndex;
	#endregion

	public void Init() {
		_pvpRecords = new List<PvpRecord>();
		_pvpRankings = new List<PvpRanking>();

		_upgradeC = GetComponent<BTUpgradeController>();
		_upgradeC.Init(0.3f);

		_pvpMinions = new List<PvpEnemyData>();
		_pvpRelics = new List<PvpEnemyData>();
		_pvpMagics = new List<PvpEnemyData>();

		_isSetPvpInfo = false;
	}

	/// <summary>
	/// A call with false does nothing. Only the tab being turned on rearranges the panels.
	/// </summary>
	public void ToggleTabLeague(bool isOn) {
		if (isOn) {
			m_goLeague.SetActive(true);
			m_goRanking.SetActive(false);
			m_goRecord.SetActive(false);
		}
	}

	public void ToggleTabRecord(bool isOn) {
		if (isOn) {
			// Once records are loaded, the cached list is shown directly. Otherwise they are
			// requested, and the tab only switches if the call goes out. The table is filled later
			// by ResponsePvpRecord.
			if (_isLoadedRecord) {
				m_goLeague.SetActive(false);
				m_goRanking.SetActive(false);
				m_goRecord.SetActive(true);

				m_recordTableView.dataSource = this;
				m_recordTableView.ReloadData();
			}
			else {
				bool isSuccess = BTLambdaAPI.Instance.CallPvpGetRecords();

				if (isSuccess) {
					m_goLeague.SetActive(false);
					m_goRanking.SetActive(false);
					m_goRecord.SetActive(true);
				}
			}
		}
	}

	public void ToggleTabRanking(bool isOn) {
		if (isOn) {
			if (_isLoadedRanking) {
				m_goLeague.SetActive(false);
				m_goRanking.SetActive(true);
				m_goRecord.SetActive(false);

				// Ground 0 shows the guide panel instead of the ranking table.
				if (_ground == 0) {
					m_rankingGuide.SetActive(true);
					m_rankingTableView.gameObject.SetActive(false);
				}
				else {
					m_rankingTableView.gameObject.SetActive(true);
					m_rankingTableView.dataSource = this;
					m_rankingTableView.ReloadData();
					m_rankingGuide.SetActive(false);
				}
			}
			else {
				bool isSuccess = BTLambdaAPI.Instance.CallPvpGetRanking();

				if (isSuccess) {
					m_goLeague.SetActive(false);
					m_goRanking.SetActive(true);
					m_goRecord.SetActive(false);
				}
			}
		}
	}

	public void AddRecord(PvpRecord record) {
		_pvpRecords.Add(record);
	}

	public void CleaRecords() {
		_pvpRecords.Clear();
	}

	public bool IsLoadedRecord() {
		return _isLoadedRecord;
	}

	/// <summary>
	/// Sorting here means the table always reads records in _diffTime order. For example, 30 comes
	/// before 120.
	/// </summary>
	public void FlagLoadedRecord() {
		_isLoadedRecord = true;

		_pvpRecords.Sort(CompareTime);
	}

	public void AddRanking(PvpRanking ranking) {
		_pvpRankings.Add(ranking);
	}

	public void CleaRankings() {
		_pvpRankings.Clear();
	}

	public bool IsLoadedRanking() {
		return _isLoadedRanking;
	}

	public void FlagLoadedRanking() {
		_isLoadedRanking = true;

		_pvpRankings.Sort(CompareRating);
	}

	/// <summary>
	/// Ascending comparison, used by FlagLoadedRecord.
	/// </summary>
	int CompareTime(PvpRecord itemX, PvpRecord itemY)
	{
		int x = itemX._diffTime;
		int y = itemY._diffTime;
		
		return x.CompareTo(y);
	}

	/// <summary>
	/// Arguments are swapped to sort from highest rating to lowest. For ratings 1500 (X) and 1200
	/// (Y), 1200.CompareTo(1500) is negative, so 1500 comes first.
	/// </summary>
	int CompareRating(PvpRanking itemX, PvpRanking itemY)
	{
		int x = itemY._rating;
		int y = itemX._rating;
		
		return x.CompareTo(y);
	}

	#region LEAGUE
	public void ResponseBojoStart(int ground, int rating) {
		_ground = ground;
		_rating = rating;

		_isSetPvpInfo = true;
	}

	public bool IsSetPvpInfo() {
		return _isSetPvpInfo;
	}

	/// <summary>
	/// Sends the current loadout as three strings in the form "[index:value,...]". For example, two
	/// deck minions give "[3:2,7:0]", and an empty section gives "[]". The main PVP screen opens
	/// only if the call is issued.
	/// </summary>
	public void RequestPVPEnter() {
		StringBuilder sb;

		List<BTItem> itemList0 = BTGameController.Instance.m_myDeckC.GetAllItemList();
		int numAdd0 = 0;
		sb = new StringBuilder();
		sb.Append("[");
		foreach (BTItem item in itemList0) {
			// Only minions on the deck are sent, each with its reinforce value.
			if (!item._isOnDeck) continue;

			if (numAdd0 != 0) sb.Append(",");
			sb.Append(string.Format("{0}:{1}", item._index, item._reinforce.GetValue()));
			numAdd0++;
		}
		sb.Append("]");
		string miniArr = sb.ToString();

		List<BTItem> itemList1 = BTGameController.Instance.m_relicC.GetAllItemList();
		int numAdd1 = 0;
		sb = new StringBuilder();
		sb.Append("[");
		foreach (BTItem item in itemList1) {
			// A relic counts as on the deck if its own flag is set or if m_relicC reports its id
			// as on the deck.
			if (!item._isOnDeck && !BTGameController.Instance.m_relicC.IsOnDeck (item.GetId ())) continue;

			if (numAdd1 != 0) sb.Append(",");
			sb.Append(string.Format("{0}:{1}", item._index, item._reinforce.GetValue()));
			numAdd1++;
		}
		sb.Append("]");
		string relArr = sb.ToString();


		List<BTMagicData> itemList2 = BTGameController.Instance.m_magicC.GetAllMagicDatas();
		int numAdd2 = 0;
		sb = new StringBuilder();
		sb.Append("[");
		foreach (BTMagicData item in itemList2) {
			// Magics are sent with _level, not with the displayed level.
			if (item._deckNum == -1) continue;

			if (numAdd2 != 0) sb.Append(",");
			sb.Append(string.Format("{0}:{1}", item._index, item._level));
			numAdd2++;
		}
		sb.Append("]");
		string magArr = sb.ToString();

		bool isSuccess = BTLambdaAPI.Instance.CallPvpEnter(miniArr, relArr, magArr);

		if (!isSuccess) {
			return;
		}

		_pvpMenu.ShowPvpMain();
	}

	public void ResponsePVPEnter(int ground, int rating, int tickets, int remainTime, int secCloseLeague, int winNum, int loseNum, int leagueVer) {
		_ground = ground;
		_rating = rating;
		_tickets = tickets;
		_secCloseLeague = secCloseLeague;
		_winNum = winNum;
		_loseNum = loseNum;
		_leagueVer = leagueVer;

		_isSetPvpInfo = true;

		// A positive value restarts the ticket refill countdown from the server's remaining
		// seconds. The slot is cleared before the countdown starts again.
		if (remainTime > 0) {
			_upgradeC.ForceClear(INDEX_REMAIN_TIME);
			_upgradeC.StartUpgradeWithRemainTime(INDEX_REMAIN_TIME, remainTime, false);
		}

		// remainTime is published even when it is 0, so listeners also see that no refill is
		// pending.
		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_RATING, rating);
		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_TICKET, tickets);
		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_REMAIN_TIME, remainTime);
		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_LEAGUE_GROUND, ground);

		_pvpMenu.RefreshInfo();
	}

	public void ResponseLeagueClose() {
		_pvpMenu.RefreshLeagueClose();
	}

	public void RequestPVPMatch(bool isForceChange) {
		BTLambdaAPI.Instance.CallPvpMatch(isForceChange, _numMatch);
	}

	public void CountMatchTry() {
		_numMatch++;
	}

	/// <summary>
	/// Stores the matched opponent and parses its loadout strings. These use the same
	/// "[index:level,...]" form that RequestPVPEnter sends.
	/// </summary>
	public void ResponsePVPMatch(string pvpUid, string enemyname, int enemyGround, int enemyRating, 
		int winRating, int loseRating, 
		string minions, string relics, string magics, int secCloseLeague, 
		int enemyWin, int enemyLose, int enemyLeagueVer, int winNum, int loseNum) {

		CountMatchTry();

		_isMatched = true;
		_winRating = winRating;
		_loaseRating = loseRating;
		_enemyUid = pvpUid;
		_enemyName = enemyname;
		_enemyGround = enemyGround;
		_enemyRating = enemyRating;
		_enemyWinNum = enemyWin;
		_enemyLoseNum = enemyLose;
		_enemyLeagueVer = enemyLeagueVer;
		_secCloseLeague = secCloseLeague;
		_winNum = winNum;
		_loseNum = loseNum;

		// The lists are emptied first, so a failed parse leaves only the entries read before the
		// failure.
		_pvpMinions.Clear();
		_pvpRelics.Clear();
		_pvpMagics.Clear();

		// Only leading '[' and trailing ']' characters are trimmed. An entry without exactly one
		// ':' is skipped, so "[]" gives no data. A non-numeric or null input throws, and the
		// exception is caught and logged for that list alone.
		try {
			string miniTrimUp = minions.TrimStart(new char[] {'['});
			miniTrimUp = miniTrimUp.TrimEnd(new char[] {']'});
			string[] minionArr = miniTrimUp.Split(new char[] {','});
			
			for (int i = 0 ; i < minionArr.Length ; i++) {
				string[] itemArr = minionArr[i].Split(new char[] {':'});
				if (itemArr.Length == 2) {
					int index = int.Parse(itemArr[0]);
					int level = int.Parse(itemArr[1]);
					
					_pvpMinions.Add(new PvpEnemyData (index, level));
				}
			}
		}
		catch (Exception e) {
			Debug.Log (" Exception: " + e + " Log to server :" + minions);
		}

		try {
			string relTrimUp = relics.TrimStart(new char[] {'['});
			relTrimUp = relTrimUp.TrimEnd(new char[] {']'});
			string[] relicArr = relTrimUp.Split(new char[] {','});
			
			for (int i = 0 ; i < relicArr.Length ; i++) {
				string[] itemArr = relicArr[i].Split(new char[] {':'});
				if (itemArr.Length == 2) {
					int index = int.Parse(itemArr[0]);
					int level = int.Parse(itemArr[1]);
					
					_pvpRelics.Add(new PvpEnemyData (index, level));
				}
			}
		}
		catch (Exception e) {
			Debug.Log (" Exception: " + e + " Log to server :" + relics);
		}

		try {
			string magTrimUp = magics.TrimStart(new char[] {'['});
			magTrimUp = magTrimUp.TrimEnd(new char[] {']'});
			string[] magicArr = magTrimUp.Split(new char[] {','});
			
			for (int i = 0 ; i < magicArr.Length ; i++) {
				string[] itemArr = magicArr[i].Split(new char[] {':'});
				if (itemArr.Length == 2) {
					int index = int.Parse(itemArr[0]);
					int level = int.Parse(itemArr[1]);
					
					_pvpMagics.Add(new PvpEnemyData (index, level));
				}
			}
		}
		catch (Exception e) {
			Debug.Log (" Exception: " + e + " Log to server :" + magics);
		}

		// If the match popup is already open, it is refreshed with the new enemy. Otherwise it is
		// opened.
		GameObject popupGo = PopupManager.Instance.FindShowedPopup(POPUP.PVP_MATCH);

		if (popupGo != null) {
			PopupPvpMatch popupPvpMatch = popupGo.GetComponent<PopupPvpMatch>();

			if (popupPvpMatch != null) {
				popupPvpMatch.RefreshWithMatchedEnemy();
			}
		}
		else {
			PopupManager.Instance.Show(POPUP.PVP_MATCH, 0, 0, null);
		}
	}

	/// <summary>
	/// Shows the PVP loading overlay before the start call. ResponsePVPStart later calls
	/// _loadingPvp.Load to finish it.
	/// </summary>
	public void RequestPVPStart() {
		_numMatch = 0;

		_loadingPvp.Show();
		PopupManager.Instance.ClosePopupIfAlive(POPUP.PVP_MATCH);

		BTLambdaAPI.Instance.CallPvpStart();
	}

	public void ResponsePVPStart(int tickets, int remainTime, int secCloseLeague) {
		_isMatched = false;

		_loadingPvp.Load();

		_tickets = tickets;
		_secCloseLeague = secCloseLeague;

		if (remainTime > 0) {
			_upgradeC.ForceClear(INDEX_REMAIN_TIME);
			_upgradeC.StartUpgradeWithRemainTime(INDEX_REMAIN_TIME, remainTime, false);
		}

		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_TICKET, tickets);
		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_REMAIN_TIME, remainTime);

		// Each battle gets a 150-second countdown. When it ends, CompleteMethod defeats the player
		// if a PVP fight is still running.
		_upgradeC.StartUpgradeWithRemainTime(INDEX_ING_TIME, (150f), false);

		_fireEnemyMagicIndex = 0;

		// The first enemy cast is scheduled only if the opponent brought magics. CompleteMethod
		// chains the rest.
		if (_pvpMagics.Count > 0) {
			float firstSpaceTime = UnityEngine.Random.Range(TIME_MIN_SPAWN_MAGIC, TIME_MAX_SPAWN_MAGIC);
			_upgradeC.StartUpgradeWithRemainTime(INDEX_ENEMY_MAGIC_SPAWN, firstSpaceTime, false);
		}

		_pvpMenu.ShowPvpIngame();
	}

	public void RequestPVPEnd(bool isVictory) {
		if (isVictory) {
			// The victory is saved before the server call and cleared in ResponsePVPEnd.
			BTLocalUser.Instance.SaveTemporarilyPvpVictory();
		}

		BTLambdaAPI.Instance.CallPvpEnd(isVictory, _enemyUid, _enemyName, _enemyGround, _enemyRating);

		_pvpMenu.ShowPvpMain();
	}

	public void ResponsePVPEnd(bool isV, int ground, int rating, int winRating) {
		_ground = ground;
		_rating = rating;

		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_RATING, rating);
		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_LEAGUE_GROUND, ground);

		if (isV) {
			// On a win, a popup shows winRating and 15. The player gets 10 diamonds and 15 honor,
			// and the new rating is submitted.
			PopupManager.Instance.Show(POPUP.WIN_PVP, (uint)winRating, 15, null);

			BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(10));
			BTLocalUser.Instance.AddToken(TOKEN.HONOR, new BTDouble(15));

			BTPlayGameManager.Instance.SendScore_Rating (rating);
		}
		else {
			PopupManager.Instance.Show(POPUP.DEFEATED_PVP, 0, 0, null);
		}

		BTLocalUser.Instance.ClearTemporarilyPvpVictory();

		_pvpMenu.RefreshInfo();

		// The battle and enemy-magic countdowns are cleared after a short delay instead of at
		// once.
		StartCoroutine(DelayEndTimer());
	}

	public void ResponsePvpRecord() {
		if (_isLoadedRecord) {
			m_recordTableView.dataSource = this;
			m_recordTableView.ReloadData();
		}
	}

	/// <summary>
	/// Ground 0 hides the table, but unlike ToggleTabRanking this does not turn on the guide. The
	/// top menu is reset in both cases.
	/// </summary>
	public void ResponsePvpRanking(int ground, int groundMinRating, int groundMaxRation, int rewardDia, int rewardHonor) {
		if (_isLoadedRanking) {
			if (_ground == 0) {
				m_rankingTableView.gameObject.SetActive(false);
			}
			else {
				m_rankingTableView.gameObject.SetActive(true);
				m_rankingTableView.dataSource = this;
				m_rankingTableView.ReloadData();
			}

			_topMenuPvpRanking.Reset(ground, groundMinRating, groundMaxRation, rewardDia, rewardHonor);
		}
	}

	/// <summary>
	/// Filling the tickets stops the refill countdown, and the remaining time is published as 0.
	/// </summary>
	public void ResponsePvpMakeFullTicket(int ticket) {
		_tickets = ticket;

		_upgradeC.ForceClear(INDEX_REMAIN_TIME);

		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_TICKET, ticket);
		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_REMAIN_TIME, 0);
	}

	IEnumerator DelayEndTimer() {
		yield return new WaitForSeconds(3f/10f);

		if (_upgradeC.IsExist(INDEX_ING_TIME)) {
			_upgradeC.ForceClear(INDEX_ING_TIME);
		}

		if (_upgradeC.IsExist(INDEX_ENEMY_MAGIC_SPAWN)) {
			_upgradeC.ForceClear(INDEX_ENEMY_MAGIC_SPAWN);
		}
	}

	public bool IsAlreadyMatched() {
		return _isMatched;
	}

	public bool IsLoaded() {
		return _isInfoLoaded;
	}

	public void SetLoaded(bool isLoaded) {
		_isInfoLoaded = isLoaded;
	}

	public string GetLastEnemyUid() {
		return _enemyUid;
	}

	public string GetLastEnemyName() {
		return _enemyName;
	}

	public int GetLastEnemyGround() {
		return _enemyGround;
	}

	public int GetLastEnemyRating() {
		return _enemyRating;
	}

	public int GetLastEnemyWinNum() {
		return _enemyWinNum;
	}

	public int GetLastEnemyLoseNum() {
		return _enemyLoseNum;
	}

	public int GetLastEnemyLeagueVer() {
		return _enemyLeagueVer;
	}
	#endregion

	#region UPGRADE_METHOD
	/// <summary>
	/// Handles a finished countdown for the given slot index. The value -1 is published for that
	/// index first.
	/// </summary>
	public void CompleteMethod(int index) {
		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + index, -1);

		if (index == INDEX_REMAIN_TIME) {
			_tickets++;
			BTValueChangeDetector.Instance.Detect_Value_Int(3000 + INDEX_TICKET, _tickets);

			// Each finished refill adds one ticket. A new 1800-second refill starts only while
			// tickets stay below 5. For example, 3 becomes 4 and a refill restarts, while 4
			// becomes 5 and refilling stops.
			if (_tickets < 5) {
				_upgradeC.StartUpgradeWithRemainTime(INDEX_REMAIN_TIME, 1800, false);
			}
		}
		else if (index == INDEX_ING_TIME) {
			// The timeout only counts as a defeat if a fight is still running and it is a PVP
			// fight.
			if (BTGameController.Instance.IsFighting() &&
				BTGameController.Instance.GetTypeIngame() == TYPE_INGAME.PVP) {
				BTGameController.Instance.Defeat_Battle();
			}
		}
		else if (index == INDEX_ENEMY_MAGIC_SPAWN) {
			// Casts the next enemy magic, advances the index and schedules another cast at a
			// random gap while magics remain.
			PvpEnemyData data = _pvpMagics[_fireEnemyMagicIndex];

			_pvpEnemyMagicButtons[_fireEnemyMagicIndex].SetNoInteractableOn(false);

			_fireEnemyMagicIndex++;

			BTGameController.Instance.m_magicC.RunEnemyMagic(data._index, data._level);

			if (_pvpMagics.Count > _fireEnemyMagicIndex) {
				float spaceTime = UnityEngine.Random.Range(TIME_MIN_SPAWN_MAGIC, TIME_MAX_SPAWN_MAGIC);
				_upgradeC.StartUpgradeWithRemainTime(INDEX_ENEMY_MAGIC_SPAWN, spaceTime, false);
			}
		}
	}

	/// <summary>
	/// The remaining seconds are cut to a whole number, so 12.7 is published as 12.
	/// </summary>
	public void UpdateMethod(int index) {
		int remainTime = (int)_upgradeC.GetRemainTime(index);

		BTValueChangeDetector.Instance.Detect_Value_Int(3000 + index, remainTime);
	}

	/// <summary>
	/// Returns 0 when no refill countdown is running.
	/// </summary>
	public int GetTicketRemainTime() {
		if (_upgradeC.IsExist(INDEX_REMAIN_TIME)) {
			return (int)_upgradeC.GetRemainTime(INDEX_REMAIN_TIME);
		}

		return 0;
	}

	public void RefreshRankings() {
		BTLambdaAPI.Instance.CallPvpGetRanking();
	}

	public void MakePvpTicketFull () {
		BTLambdaAPI.Instance.CallPvpMakeFullTicket();
	}

	public void RefreshRecords() {
		BTLambdaAPI.Instance.CallPvpGetRecords();
	}

	/// <summary>
	/// Integer average of the enemy minions' second numbers. For example, 3, 4 and 4 give 11 / 3 =
	/// 3.
	/// </summary>
	public int GetCurrentEnemyAverageReinforce() {
		int sum = 0;

		for (int i = 0 ; i < _pvpMinions.Count ; i++) {
			PvpEnemyData item = _pvpMinions[i];

			sum += item._level;
		}

		// The empty check comes before the division, so an empty list returns 0 instead of
		// dividing by zero.
		if (_pvpMinions.Count <= 0) {
			return 0;
		}

		return sum / _pvpMinions.Count;
	}

	/// <summary>
	/// Fills the three enemy magic buttons. A slot with a magic is shown and set non-interactable
	/// until its cast. A slot without one is hidden and reset to index 0.
	/// </summary>
	public void PrepareEnemyMagicBtns() {
		for (int i = 0 ; i < 3 ; i++) {
			if (_pvpMagics.Count > i) {
				PvpEnemyData data = _pvpMagics[i];

				_pvpEnemyMagicButtons[i].gameObject.SetActive(true);

				_pvpEnemyMagicButtons[i].Init(data._index);
				_pvpEnemyMagicButtons[i].SetNoInteractableOn(true);
			}
			else {
				_pvpEnemyMagicButtons[i].gameObject.SetActive(false);

				_pvpEnemyMagicButtons[i].Init(0);
				_pvpEnemyMagicButtons[i].SetNoInteractableOn(false);
			}
		}
	}
	#endregion

	#region RECORD
    /// <summary>
    /// Any table other than the record table is treated as the ranking table.
    /// </summary>
    public int GetNumberOfRowsForTableView(TableView tableView) {

        if (tableView == m_recordTableView) {
            return _pvpRecords.Count;
        }
        else {
            return _pvpRankings.Count;
        }
	}

    /// <summary>
    /// Row height scales with screen width. For example, 1080 / 9.5 is about 113.7.
    /// </summary>
    public float GetHeightForRowInTableView(TableView tableView, int row) {

        if (tableView == m_recordTableView) {
            return (float)((Screen.width) / 9.5f);
        }
        else {
            return (float)((Screen.width) / 9.5f);
        }
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row) {
		if (tableView == m_recordTableView) {
			// A recycled cell is reused when available, and a new one is made from the prefab
			// otherwise.
			CellPvpRecord cell = tableView.GetReusableCell(m_recordCellPrefab.reuseIdentifier) as CellPvpRecord;

			if (cell == null) {
				cell = (CellPvpRecord)Instantiate(m_recordCellPrefab);
			}

			PvpRecord record = _pvpRecords[row];

			cell.Reset(record);

			return cell;
		}
		else {
			CellPvpRanking cell = tableView.GetReusableCell(m_rankingCellPrefab.reuseIdentifier) as CellPvpRanking;
			
			if (cell == null) {
				cell = (CellPvpRanking)Instantiate(m_rankingCellPrefab);
			}
			
			PvpRanking record = _pvpRankings[row];
			
			cell.Reset(record, row);
			
			return cell;
		}
	}
	#endregion

	/// <summary>
	/// Builds a snapshot of the whole inventory, not just the deck, as three bracketed lists joined
	/// by " + ". An example is "[3:2:5] + [1:0] + [4:2]".
	/// </summary>
	public string MakeAbusingLog() {
		StringBuilder sb;

		List<BTItem> itemList0 = BTGameController.Instance.m_myDeckC.GetAllItemList();
		int numAdd0 = 0;
		sb = new StringBuilder();
		sb.Append("[");
		foreach (BTItem item in itemList0) {
			// Items that are not BTMinionData are skipped, because their level cannot be read.
			// Each minion is written as index:reinforce:level.
			BTMinionData minion = item as BTMinionData;

			if (minion == null) continue;

			if (numAdd0 != 0) sb.Append(",");
			sb.Append(string.Format("{0}:{1}:{2}", item._index, item._reinforce.GetValue(), minion._level));
			numAdd0++;
		}
		sb.Append("]");

		sb.Append(" + ");

		List<BTItem> itemList1 = BTGameController.Instance.m_relicC.GetAllItemList();
		int numAdd1 = 0;
		sb.Append("[");
		foreach (BTItem item in itemList1) {
			if (numAdd1 != 0) sb.Append(",");
			sb.Append(string.Format("{0}:{1}", item._index, item._reinforce.GetValue()));
			numAdd1++;
		}
		sb.Append("]");

		sb.Append(" + ");

		List<BTMagicData> itemList2 = BTGameController.Instance.m_magicC.GetAllMagicDatas();
		int numAdd2 = 0;
		sb.Append("[");
		foreach (BTMagicData item in itemList2) {
			if (numAdd2 != 0) sb.Append(",");
			sb.Append(string.Format("{0}:{1}", item._index, item._level));
			numAdd2++;
		}
		sb.Append("]");

		string data = sb.ToString();

		return data;
	}
}
