/*
 * Runs the dungeon screen's timers and progress. Five dungeon slots, a refillable ticket and a
 * search cooldown all run as timers on one BTUpgradeController: index 1 for ticket refill, 2 for
 * search, 3 for the in-dungeon time limit, and 100 to 104 for open slots. Init creates the
 * collections, and Reset restores tickets, slot timers and search state from BTLocalUser's saved
 * data. StartMethod, UpdateMethod and CompleteMethod receive a timer index and update the menu,
 * the value detector and the tickets. A run goes EnterDungeon, StartDungeon, ReadyGo and
 * DoneDungeon, and then the ShowDungeonResult coroutine pays rewards and returns to the sub menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;


public class BTDungeonController : MonoBehaviour
{
	/// <summary>
	/// Timer indexes stay below 100 so they never collide with the slot indexes that
	/// GetDungeonIndex builds.
	/// </summary>
	private const int INDEX_TICKET_TIME = 1;
	private const int INDEX_SEARCH_TIME = 2;
	private const int INDEX_ING_TIME = 3;

	/// <summary>
	/// Slot n (0 to 4) maps to timer index 100 + n, so slot 3 gives 103; GetDungeonNum undoes the
	/// mapping.
	/// </summary>
	const int START_INDEX_DUNGEON = 100;

	/// <summary>
	/// One entry per slot, where the list position equals the slot number; Reset rebuilds it.
	/// </summary>
	List<BTDungeonData> _dungeonList;

	protected BTUpgradeController _upgradeC;

	public NaviMianSub			_navi;
	public MenuDungeon			_menuDungeon;
	public SubMenuDungeon		_subMenumDungeon;	// 던전 좌측메뉴 안에 있느것
	public BTDungeonIngame		_dungeonIngame;
	public BTLoading			_loading;

	/// <summary>
	/// Remaining enemy count per minion index for the current stage; _enemyNumberNotifier holds the
	/// object that is told of each change.
	/// </summary>
	Dictionary<int, int> _enemyNumberChecker;
	Dictionary<int, GameObject> _enemyNumberNotifier;

	public BTDungeonController()
	{
	}

	/// <summary>
	/// Must run before any other method here, because Reset uses _menuDungeon and fills
	/// _dungeonList, so the collections are created before it is called.
	/// </summary>
	public void Init()
	{
		_upgradeC = GetComponent<BTUpgradeController>();
		_upgradeC.Init(0.3f);

		_dungeonList = new List<BTDungeonData>();
		_enemyNumberChecker = new Dictionary<int, int>();
		_enemyNumberNotifier = new Dictionary<int, GameObject>();
		Reset();
	}

	/// <summary>
	/// Brings the menu in line with the timers when the tab is shown: the search button comes back
	/// on if no search timer runs, and each of the five slots without a running timer is closed.
	/// </summary>
	public void OnTabbed()
	{
		if (_upgradeC.IsExist(INDEX_SEARCH_TIME) == false)
		{
			_menuDungeon.InteractableSearchButton(true);
		}

		for (int i=0; i<5; i++)
		{
			int index = GetDungeonIndex(i);
			if (_upgradeC.IsExist(index) == false)
			{
				_menuDungeon.OpenDungeon(i, false);
			}
		}
	}

	/// <summary>
	/// Rebuilds state from saved data in order: tickets, then the five slots, then search.
	/// </summary>
	void Reset()
	{
		_menuDungeon.Clear();

		// Offline refill: the ticket due at the saved end time plus one for each 600 seconds past
		// it, and the rest of the current 600 seconds seeds the next timer.
		if (BTLocalUser.Instance.IsFullToken(TOKEN.DUNGEON_TICKET, BTLocalUser.Instance.GetDungoneTotalTicketNum()) == false)
		{
			double elapsedTime = BTLocalUser.Instance.GetLoadedTicketEndTime(TOKEN.DUNGEON_TICKET);
			double nowTime = Formula.GetUnixTimeStampUTC();
			double timeDiff = nowTime - elapsedTime;

			// The saved end time is still in the future, so the running refill timer resumes at
			// that same end time.
			if (timeDiff < 0)
			{
				_upgradeC.StartUpgrade(INDEX_TICKET_TIME, elapsedTime, false);
			}
			else
			{
				int addTicket = 1;
				double remainTime = 0;
				while (true)
				{
					// Example: timeDiff 1500 gives addTicket 3 and remainTime 300, so the next
					// ticket arrives in 5 minutes.
					timeDiff -= 600;

					if (timeDiff >= 0)
					{
						addTicket++;
					}
					else
					{
						remainTime = -timeDiff;
						break;
					}
				}

				// The sum is capped at the total; when it is capped no timer starts, because the
				// tickets are full.
				int beforeTicketNum = BTLocalUser.Instance.GetToken(TOKEN.DUNGEON_TICKET).GetInt1000ForSecure();
				int addValue = beforeTicketNum + addTicket;
				if (addValue >= BTLocalUser.Instance.GetDungoneTotalTicketNum())
				{
					addValue = BTLocalUser.Instance.GetDungoneTotalTicketNum();
					Debug.Log("던젼 티켓 꽉참");
				}
				else
				{
					_upgradeC.StartUpgradeWithRemainTime(INDEX_TICKET_TIME, remainTime, false);
					Debug.Log("던젼 티켓 +"+addTicket);
				}
				BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(addValue));
			}
		}

		_dungeonList.Clear();
		// Each saved slot keeps its difficulty and progress; a slot marked _isDoing gets its timer
		// back with its saved end time.
		for (int i=0; i<5; i++)
		{
			BTDungeonInfo saveDungeonInfo = BTLocalUser.Instance.GetLoadedDungeonInfo(i);
			int index = GetDungeonIndex(i);

			BTDungeonData d = new BTDungeonData(index, saveDungeonInfo._difficulty, saveDungeonInfo._progress);
			if (saveDungeonInfo._isDoing)
			{
				_upgradeC.StartUpgrade(index, saveDungeonInfo._time, false);
			}
			_dungeonList.Add(d);
		}

		// 던전 검색
		double searchEndTime = BTLocalUser.Instance.GetLoadedSearchDugeonInfo();
		// A saved end time of 0 means no search cooldown is running.
		bool isSearchTimeEnded = (searchEndTime == 0);
		if (isSearchTimeEnded == false)
		{
			_upgradeC.StartUpgrade(INDEX_SEARCH_TIME, searchEndTime, false);
		}
		_menuDungeon.InteractableSearchButton(isSearchTimeEnded);
	}

	int GetDungeonIndex(int num)
	{
		return START_INDEX_DUNGEON + num;
	}

	int GetDungeonNum(int index)
	{
		int num = index - START_INDEX_DUNGEON;
		return num;
	}

	/// <summary>
	/// Combined stage number: difficulty 2 with progress 7 gives 27. The same subNum +
	/// difficulty*10 form keys dungeon params and analytics.
	/// </summary>
	public int GetDungeonProgress(int num)
	{
		BTDungeonData dungeonData = _dungeonList[num];

		return dungeonData._progress + dungeonData._difficulty*10;
	}

	/// <summary>
	/// Starts a 600-second refill only when none is running and tickets are below the total;
	/// DoneDungeon calls it after spending a ticket.
	/// </summary>
	public void TouchTicket()
	{
		if (_upgradeC.IsExist(INDEX_TICKET_TIME))
		{
			// 만들어지고 잇는 도중이니까, 안된다
		}
		else
		{
			// 티켓이 꽉찬 상태인지 체크
			if (BTLocalUser.Instance.IsFullToken(TOKEN.DUNGEON_TICKET, BTLocalUser.Instance.GetDungoneTotalTicketNum()) == false )
			{
				_upgradeC.StartUpgradeWithRemainTime(INDEX_TICKET_TIME, 600, false);	
			}
		}
	}

	/// <summary>
	/// Fills the tickets to the total and drops the refill timer, so no timer is left counting.
	/// </summary>
	public void MakeDungeonTicketFull()
	{
		int maxNum = BTLocalUser.Instance.GetDungoneTotalTicketNum();
		BTLocalUser.Instance.AssignToken(TOKEN.DUNGEON_TICKET, new BTDouble(maxNum));
		_upgradeC.ForceClear(INDEX_TICKET_TIME);
	}

	public double GetTicketEndTime()
	{
		return _upgradeC.GetEndTime(INDEX_TICKET_TIME);
	}

	public bool GetIsSearchDungeon()
	{
		return _upgradeC.IsExist(INDEX_SEARCH_TIME);
	}

	public double GetSearchEndTime()
	{
		return _upgradeC.GetEndTime(INDEX_SEARCH_TIME);
	}

	/// <summary>
	/// Returns the live list, so changes made through it alter this controller's state.
	/// </summary>
	public List<BTDungeonData> GetDungeonDatas()
	{
		return _dungeonList;
	}

	// 던전 진행중인지
	public bool	IsOpenDungeon(int index)
	{
		return _upgradeC.IsExist(index);
	}

	public double GetDungeonEndTime(int index)
	{
		return _upgradeC.GetEndTime(index);
	}

	/// <summary>
	/// Picks a random empty slot through the menu, where -1 means none and shows a popup. It opens
	/// that slot for 24 hours (86400 s), locks search for 8 hours (28800 s), then saves.
	/// </summary>
	public void SearchDungeon()
	{
		int randIndex = _menuDungeon.GetRandomEmptyDungeon();
		if (randIndex == -1)
		{
			PopupManager.Instance.Show(POPUP.COMMON, 0, 44);
			return;
		}
		int p_index = GetDungeonIndex(randIndex);
		_upgradeC.StartUpgradeWithRemainTime(p_index, (3600*24), false);
		_upgradeC.StartUpgradeWithRemainTime(INDEX_SEARCH_TIME, (3600*8), false);
		BTLocalUser.Instance.SaveMB();
	}

	// 던전 입장
	public void EnterSubMenu(int num)
	{
		if (_upgradeC.IsExist(INDEX_ING_TIME))
		{
			_upgradeC.ForceClear(INDEX_ING_TIME);
		}

		BTDungeonData d = _dungeonList[num];
		_subMenumDungeon.SelectNum(num, d._difficulty, d._progress, -1);
		_navi.ClickGotoSub();
	}

	/// <summary>
	/// Same as EnterSubMenu, but uses a difficulty and progress given by the caller instead of the
	/// stored frontier.
	/// </summary>
	void EnterSubMenuManual(int num, int difficulty, int progress)
	{
		if (_upgradeC.IsExist(INDEX_ING_TIME))
		{
			_upgradeC.ForceClear(INDEX_ING_TIME);
		}

		_subMenumDungeon.SelectNum(num, difficulty, progress, -1);
		_navi.ClickGotoSub();
	}

	public void EnterDungeon(int num, int subNum, int difficulty)
	{
		_loading.gameObject.SetActive(true);
		_loading.Reset(num, subNum, difficulty);
	}

	/// <summary>
	/// Shows the in-game panel and starts a 150-second limit; if it completes while a dungeon
	/// battle is on, CompleteMethod forces a defeat.
	/// </summary>
	public void StartDungeon()
	{
		_dungeonIngame.gameObject.SetActive(true);
		_upgradeC.StartUpgradeWithRemainTime(INDEX_ING_TIME, 150.0f, false);	
	}

	public void ReadyGo(int num, int subNum, int difficulty)
	{
		_dungeonIngame.Reset(num, subNum, difficulty);
	}

	/// <summary>
	/// A ticket is spent only on success. A pioneer clear is one where the cleared stage equals the
	/// stored frontier, and the frontier then moves one step.
	/// </summary>
	public void DoneDungeon(int num, int subNum, int difficulty, bool isSuccess)
	{
		// Pioneer 여부 판단
		bool isPioneer = false;

		if (isSuccess == true)
		{
			// 성공시 티겟 차감
			BTLocalUser.Instance.SpendToken(TOKEN.DUNGEON_TICKET, new BTDouble(1));
			TouchTicket();

			// 성공했을 때에 난 이도가 공략한 난이도와 같은 경우
			BTDungeonData dungeonData = _dungeonList[num];
			if(difficulty == dungeonData._difficulty && subNum == dungeonData._progress)
			{
				// 처음공략한거니까, 개척 이펙트를 보여줘야 함
				isPioneer = true;

				// 던전 최대 도달 스테이지 수치 증가
				dungeonData._progress++;
			}

			// Progress wraps into the next difficulty and tops out at difficulty 5, progress 9.
			// Clearing 2/9 gives 3/0; clearing 5/9 gives 6/0, which is clamped back to 5/9.
			if(dungeonData._progress >= 10)
			{
				dungeonData._progress = 0;
				dungeonData._difficulty++;
				if( dungeonData._difficulty >= 6 )
				{
					dungeonData._progress = 9;
					dungeonData._difficulty = 5;
				}
			}

			// The event name carries the slot, for example DungeonSuccess_2, and its progress is
			// the stage that was played, not the stored frontier.
			string name = string.Format("DungeonSuccess_{0}",num);

			int progress = subNum + difficulty*10;
			Analytics.CustomEvent(name, new Dictionary<string, object>
			{
				{ "progress",progress },
			});

			BTLocalUser.Instance.SaveMB();
		}
		else
		{
			string name = string.Format("DungeonFail_{0}",num);

			int progress = subNum + difficulty*10;
			Analytics.CustomEvent(name, new Dictionary<string, object>
			{
				{ "progress",progress },
			});
		}

		// Runs for both outcomes; the coroutine pays rewards only after the 1.2-second result
		// animation.
		StartCoroutine(ShowDungeonResult(num, subNum, difficulty, isSuccess, isPioneer));
	}

	IEnumerator ShowDungeonResult(int num, int subNum, int difficulty, bool isSuccess, bool isPioneer)
	{
		// 1.2초 기다린 다음 보상창 열어줌
		yield return new WaitForSeconds(1.2f);	// 애니 끝나는게 1.2초 걸림

		if (isSuccess == true)
		{
			// 보물 상자 팝업을 하나 띄워줌
			TOKEN rewardToken = (TOKEN)((int)TOKEN.DUNGEON_MATERIAL0 + num);

			// 실제로 준 것을 보여줌
			int dungeonStage = subNum + difficulty*10;
			// The reward token is DUNGEON_MATERIAL0 plus the slot number, so slot 2 pays the third
			// material token; this needs the material tokens to be consecutive in TOKEN.
			BT_DB.DungeonParam dParam = BTDataManager.Instance.GetDungeonParam(num, dungeonStage);

			int rewardF = dParam.RewardF;
			int rewardJ = dParam.RewardJ;
			BTDouble rewardNum = new BTDouble(rewardF, rewardJ);
			BTDouble totalRewardNum = new BTDouble(rewardNum);

			int buffDungoneMaterialLev = BTLocalUser.Instance.GetNumBuyShopItem((int)TYPE_SHOP_ITEM.ADD_DRUNGEON_GET);
			BTDouble bonusNum = new BTDouble(0);
			// The bonus applies only when the shop item was bought at least once. It scales the
			// base reward by that level and by 100, then applies BTDouble's ShiftUnitDown(1).
			if (buffDungoneMaterialLev > 0)
			{
				// 레벨 * 뛰워있는 숫자 * 1/10%
				bonusNum.AssignNumer(rewardNum);
				bonusNum.Multiple(buffDungoneMaterialLev);
				bonusNum.Multiple(START_INDEX_DUNGEON);
				bonusNum.ShiftUnitDown(1);
				totalRewardNum.Add(bonusNum);
			}

			BTLocalUser.Instance.AddToken(rewardToken, new BTDouble(totalRewardNum));

			// The popup receives base and bonus separately, while the token has already received
			// their sum.
			Dictionary<string, BTDouble> dict = new Dictionary<string, BTDouble>();
			dict.Add("reward", rewardNum);
			dict.Add("bonus", bonusNum);

			PopupManager.Instance.Show(POPUP.WIN_DUNGEON, (uint)rewardToken, dict);
		}
		else
		{
			PopupManager.Instance.Show(POPUP.DEFEATED, 0, 0);
		}

		_dungeonIngame.gameObject.SetActive(false);

		// 던전 입장 수정하기
		BTDungeonData dungeonData = _dungeonList[num];
		// A failure or a replayed stage returns to the stage just played; a pioneer clear goes to
		// the stored frontier that DoneDungeon just advanced.
		if (isSuccess == false )
		{
			EnterSubMenuManual(num, difficulty, subNum);
		}
		else if (isPioneer == false)
		{
			EnterSubMenuManual(num, difficulty, subNum);
		}
		else
		{
			EnterSubMenu(num);
		}
			
		// The 150-second limit is cleared 0.3 seconds later, after the result popup is up.
		StartCoroutine(DelayEndTimer());
	}

	IEnumerator DelayEndTimer()
	{
		yield return new WaitForSeconds(0.3f);

		if (_upgradeC.IsExist(INDEX_ING_TIME))
		{
			_upgradeC.ForceClear(INDEX_ING_TIME);
		}
	}

	/// <summary>
	/// Moves the sub menu's selected difficulty one step down, never below 0, and passes the stored
	/// frontier unchanged.
	/// </summary>
	public void GotoPrevDifficulty(int num, int difficulty)
	{
		// 1. 현재 던전 해금 정보를 읽는다
		BTDungeonData d = _dungeonList[num];

		// 2. 서브 보여주는 곳에가서 카드 하나 뽑기 한 연출
		int newValue = difficulty;
		newValue--;
		if (newValue < 0)
		{
			newValue = 0;
		}

		_subMenumDungeon.SelectNum(num, d._difficulty, d._progress, newValue);
		_navi.ClickGotoSub();
	}

	/// <summary>
	/// Moves the selected difficulty one step up, never above 5, and passes the stored frontier
	/// unchanged.
	/// </summary>
	public void GotoNextDifficulty(int num, int difficulty)
	{
		// 1. 현재 던전 해금 정보를 읽는다
		BTDungeonData dungeonData = _dungeonList[num];

		// 2. 서브 보여주는 곳에가서 카드 하나 뽑기 한 연출
		int newValue = difficulty;
		newValue++;

		if (newValue >= 6)
		{
			newValue = 5;
		}

		_subMenumDungeon.SelectNum(num, dungeonData._difficulty, dungeonData._progress, newValue);
		_navi.ClickGotoSub();
	}

	void ClickEnter(int index)
	{
		if ( BTLocalUser.Instance.IsFullToken( TOKEN.DUNGEON_TICKET, 1 ) == false ) // 에너지 부족
		{
			return;
		}

		BTLocalUser.Instance.SpendToken( TOKEN.DUNGEON_TICKET, new BTDouble(1) );	// 에너지 소비
	}

	/// <summary>
	/// Receives the finished timer's index, and detector key 2000 + index gets -1 to mark the end.
	/// A ticket completion adds one ticket and restarts 600 s while below the total; a search
	/// completion re-enables search; any slot index closes that slot.
	/// </summary>
	public void CompleteMethod( int index )
	{
		// 자주 바뀌는 값
		BTValueChangeDetector.Instance.Detect_Value_Int(2000+index, -1);

		// 드물게 바뀌는 값
		if ( INDEX_TICKET_TIME == index )
		{
			BTLocalUser.Instance.AddToken(TOKEN.DUNGEON_TICKET, new BTDouble(1));

			// 던전 토큰이 꽉차있지 않으면
			if ( BTLocalUser.Instance.IsFullToken(TOKEN.DUNGEON_TICKET, BTLocalUser.Instance.GetDungoneTotalTicketNum()) == false )
			{
				// 게이지를 다시 채워준다
				_upgradeC.StartUpgradeWithRemainTime(INDEX_TICKET_TIME, 600, false);
			}
		}
		else if ( INDEX_SEARCH_TIME == index )
		{
			_menuDungeon.InteractableSearchButton(true);	
		}
		else if ( INDEX_ING_TIME == index )
		{
			// 실제 던전 데이터 처리하는 곳에서
			if (BTGameController.Instance.IsFighting()==true)
			{
				// 전투가 끝나지 않고 시간이 초과되었다면 강제로 전투를 종료한다
				if (BTGameController.Instance.GetTypeIngame()==TYPE_INGAME.DUNGEON)
				{
					BTGameController.Instance.Defeat_Battle();
				}
			}
		}
		else
		{
			int num = GetDungeonNum(index);
			_menuDungeon.OpenDungeon(num, false);
		}
	}

	/// <summary>
	/// Sends the whole seconds left under key 2000 + index, for example key 2101 for slot 1.
	/// </summary>
	public void UpdateMethod( int index )
	{
		int time = (int)_upgradeC.GetRemainTime(index);

		// 디텍터에 바뀌었습니다 알려줌
		BTValueChangeDetector.Instance.Detect_Value_Int(2000+index, time);
	}

	/// <summary>
	/// Start counterpart of CompleteMethod: a search start disables the button and a slot start
	/// opens the slot, while the ticket and in-dungeon timers need nothing here.
	/// </summary>
	public void StartMethod( int index )
	{
		if ( INDEX_TICKET_TIME == index )
		{
			// 던전 티켓 제작은 별도의 함수에서 처리
		}
		else if ( INDEX_SEARCH_TIME == index )
		{
			// 던전탐색
			_menuDungeon.InteractableSearchButton(false);
		}
		else if ( INDEX_ING_TIME == index )
		{
		}
		else
		{
			int num = GetDungeonNum(index);
			_menuDungeon.OpenDungeon(num, true);
		}
	}

	/// <summary>
	/// Must run before a new stage's counts are set, because both maps are filled with Add.
	/// </summary>
	public void CleanEnemyDetector()
	{
		_enemyNumberChecker.Clear();
		_enemyNumberNotifier.Clear();
	}

	/// <summary>
	/// Add throws on a repeated minion index. A receiver is told only if it is already registered,
	/// so BTDungeonIngame.Reset writes the starting count into the text itself.
	/// </summary>
	public void SetEnemyNumber(int index, int num)
	{
		// 중복으로 오지는 안아휴
		_enemyNumberChecker.Add(index, num);

		if (_enemyNumberNotifier.ContainsKey(index)==true)
		{
			GameObject outer = _enemyNumberNotifier[index];
			outer.SendMessage("NotifyNum", num);
		}
	}

	/// <summary>
	/// Counts one spawn for the minion index, never going below 0; the index must have been set by
	/// SetEnemyNumber, or the lookup throws.
	/// </summary>
	public void NotifySpawnEnemy(int index)
	{
		int num = _enemyNumberChecker[index];
		num = Mathf.Max(0, num-1);
		_enemyNumberChecker[index] = num;

		if (_enemyNumberNotifier.ContainsKey(index)==true)
		{
			GameObject outer = _enemyNumberNotifier[index];
			outer.SendMessage("NotifyNum", num);
		}
	}

	/// <summary>
	/// Add throws if a receiver for the same index is registered again before CleanEnemyDetector
	/// runs.
	/// </summary>
	public void RegistRecievr_EnemyNum(int index, GameObject go)
	{
		_enemyNumberNotifier.Add(index, go);
	}
}

/// <summary>
/// The stage a slot has reached: _index is its timer index (100 + slot), with _difficulty kept at 0
/// to 5 and _progress at 0 to 9 by DoneDungeon.
/// </summary>
public class BTDungeonData
{
	public int _index;
	public int _difficulty;
	public int _progress;

	public BTDungeonData(int index, int difficulty, int progress)
	{
		_index = index;
		_difficulty = difficulty;
		_progress = progress;
	}
}

/// <summary>
/// Saved slot state read by Reset; _time is the slot's timer end time and is used only when
/// _isDoing is true.
/// </summary>
public class BTDungeonInfo
{
	public bool _isDoing;
	public double _time;
	public int _difficulty;
	public int _progress;

	public BTDungeonInfo(bool isDoing, double time, int difficulty, int progress)
	{
		_isDoing = isDoing;
		_time = time;
		_difficulty = difficulty;
		_progress = progress;
	}
}
