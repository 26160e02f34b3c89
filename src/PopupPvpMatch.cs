/*
 * Shows the pre-fight PvP match popup: the player's diamonds, the league countdown, both names,
 * ratings and win/loss records, and up to ten minions and ten relics for each side. Awake wires
 * two buttons. Start uses a ticket if one is left, or else offers a 150-diamond ticket refill.
 * Change spends 3 diamonds to request a new opponent. RefreshWithMatchedEnemy creates the forty
 * slot frames from Resources prefabs on its first call. Each call then rebuilds scratch lists from
 * the deck, relic and PvP controllers, sorts them strongest first and fills the slots in order,
 * hiding the unused ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class PopupPvpMatch : MonoBehaviour, IPopup {
	public Text _tLeagueSec;

	public Text _tUserName;
	public Text _tEnemyName;
	public Text _tRating;
	public Text _tEnemyRating;
	public Text _tWinLose;
	public Text _tEnemyWinLose;
	public Text _tDia;
	
	public Button _btnStartPvp;
	public Text _tPvpTicket;
	public Button _btnChange;

	/// <summary>
	/// Slot images that the frames are parented under; the refresh indexes 0 to 9 in each array, so
	/// every array needs at least ten entries.
	/// </summary>
	public Image[] _minionMy;
	public Image[] _minionEnemy;
	public Image[] _relicMy;
	public Image[] _relicEnemy;

	/// <summary>
	/// Guards the one-time frame creation so repeated refreshes reuse the same forty frames instead
	/// of instantiating more.
	/// </summary>
	private bool isLoaded = false;
	private FrameMinion[] _minionFrameMy;
	private FrameMinion[] _minionFrameEnemy;
	private FrameRelic[] _relicFrameMy;
	private FrameRelic[] _relicFrameEnemy;

	/// <summary>
	/// Scratch lists rebuilt on every refresh; sorting them leaves the controllers' own lists
	/// untouched.
	/// </summary>
	private List<BTItem> _deckMinions;
	private List<BTItem> _deckRelics;

	/// <summary>
	/// Both enemy lists are cleared right after being drawn, so between refreshes they hold
	/// nothing.
	/// </summary>
	private List<PvpEnemyData> _enemyMinions;
	private List<PvpEnemyData> _enemyRelics;

	void Awake() {
		_btnStartPvp.onClick.RemoveAllListeners ();
		_btnStartPvp.onClick.AddListener ( ()=> {
			// With at least one ticket left, the start request goes straight out and no diamonds
			// are involved.
			if (BTGameController.Instance.m_pvpC._tickets > 0) {
				// send a PvpMatch
				BTGameController.Instance.m_pvpC.RequestPVPStart ();
			} else {
				// Opens the diamond confirm popup with a cost of 150; the lambda only runs if the
				// player confirms there.
				PopupManager.Instance.Show (POPUP.COMMON_DIAMOND, 150u, 2, () => {
					// The balance is checked inside the callback, so nothing is refilled or spent
					// when it fails; the player gets the no-diamond popup instead.
					if (!BTLocalUser.Instance.IsFullToken (TOKEN.DIAMOND, 150)) {
						PopupManager.Instance.Show (POPUP.COMMON, (uint)BTDefine.TOSTRING.NONE_DIA, (int)POPUP_EVENT.COMMON.NONE_BUY_DIA, null);
						return;
					}
					// The tickets are refilled first, then the 150 diamonds are taken, then the
					// confirm popup is closed. Only the analytics event follows.
					BTGameController.Instance.m_pvpC.MakePvpTicketFull();
					BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(150));
					PopupManager.Instance.CloseLastPopup();

					// Analytics
					Analytics.CustomEvent ("UseDia", new Dictionary<string, object>
						{
							{ "num_dia", 150},
							{ "timing", "full_pvp_tickets" }
						});
				});
			}
		});

		_btnChange.onClick.RemoveAllListeners();
		// Re-rolling the opponent spends 3 diamonds once the balance check below has passed.
		_btnChange.onClick.AddListener( ()=> {
			if (!BTLocalUser.Instance.IsFullToken (TOKEN.DIAMOND, 3)) {
				PopupManager.Instance.Show (POPUP.COMMON, (uint)BTDefine.TOSTRING.NONE_DIA, (int)POPUP_EVENT.COMMON.NONE_BUY_DIA, null);
				return;
			}
			// The rematch request goes out before the 3 diamonds are deducted, and the deduction
			// does not wait on the request's outcome.
			BTGameController.Instance.m_pvpC.RequestPVPMatch(true);

			BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(3));

			// Analytics
			Analytics.CustomEvent ("UseDia", new Dictionary<string, object>
				{
                    { "num_dia", 3},
					{ "timing", "change_match" }
				});

		});
	}

	/// <summary>
	/// Opening the popup redraws everything from the controllers' current match data.
	/// </summary>
	public void GoActive() {
		RefreshWithMatchedEnemy();
	}

	public void GoActive(UnityEngine.Events.UnityAction action) {
	}

	// for match info in popup
	public void RefreshWithMatchedEnemy() {
		// Runs on the first refresh only: builds ten frames per side for minions and relics.
		if (!isLoaded) {
			_minionFrameMy = new FrameMinion[10];
			_minionFrameEnemy = new FrameMinion[10];

			// Each loaded prefab is instantiated twice per iteration, once under the player's slot
			// and once under the enemy's slot with the same index.
			Object original = Resources.Load("UI/Common/Frame Minion");
			for(int i=0; i<10; i++) {
				GameObject work = Instantiate(original) as GameObject;
				work.transform.SetParent(_minionMy[i].transform);
				work.transform.localScale = new Vector3(1, 1, 1);

				Image img = work.GetComponent<Image>();
				// Anchors at 0..1 with zero offsets stretch the frame to fill its parent slot
				// exactly, whatever size the slot has.
				img.rectTransform.anchorMin = new Vector2(0, 0);
				img.rectTransform.anchorMax = new Vector2(1, 1);
				img.rectTransform.offsetMin = new Vector2(0, 0);
				img.rectTransform.offsetMax = new Vector2(0, 0);
				_minionFrameMy[i] = work.GetComponent<FrameMinion>();

				work = Instantiate(original) as GameObject;
				work.transform.SetParent(_minionEnemy[i].transform);
				work.transform.localScale = new Vector3(1, 1, 1);

				img = work.GetComponent<Image>();
				img.rectTransform.anchorMin = new Vector2(0, 0);
				img.rectTransform.anchorMax = new Vector2(1, 1);
				img.rectTransform.offsetMin = new Vector2(0, 0);
				img.rectTransform.offsetMax = new Vector2(0, 0);
				_minionFrameEnemy[i] = work.GetComponent<FrameMinion>();
			}
			_deckMinions = new List<BTItem>();
			_enemyMinions = new List<PvpEnemyData>();
			_enemyRelics = new List<PvpEnemyData>();

			_relicFrameMy = new FrameRelic[10];
			_relicFrameEnemy = new FrameRelic[10];

			original = Resources.Load("UI/Common/Frame Relic");
			for(int i=0; i<10; i++) {
				GameObject work = Instantiate(original) as GameObject;
				work.transform.SetParent(_relicMy[i].transform);
				work.transform.localScale = new Vector3(1, 1, 1);

				Image img = work.GetComponent<Image>();
				img.rectTransform.anchorMin = new Vector2(0, 0);
				img.rectTransform.anchorMax = new Vector2(1, 1);
				img.rectTransform.offsetMin = new Vector2(0, 0);
				img.rectTransform.offsetMax = new Vector2(0, 0);
				_relicFrameMy[i] = work.GetComponent<FrameRelic>();

				work = Instantiate(original) as GameObject;
				work.transform.SetParent(_relicEnemy[i].transform);
				work.transform.localScale = new Vector3(1, 1, 1);

				img = work.GetComponent<Image>();
				img.rectTransform.anchorMin = new Vector2(0, 0);
				img.rectTransform.anchorMax = new Vector2(1, 1);
				img.rectTransform.offsetMin = new Vector2(0, 0);
				img.rectTransform.offsetMax = new Vector2(0, 0);
				_relicFrameEnemy[i] = work.GetComponent<FrameRelic>();
			}
			_deckRelics = new List<BTItem>();

			isLoaded = true;
		}

		// refreshDisplay

		// token
		BTDouble num = BTLocalUser.Instance.GetToken (TOKEN.DIAMOND);
		// The token value is converted to a long so the display shows a whole number.
		long dia = num.GetLongForSecure();
		_tDia.text = string.Format("{0}", dia);

		// league sec
		_tLeagueSec.text = string.Format("<color=#FFE7BDFF>{0}</color> {1}", BTDataManager.Instance.GetLocalizedString("uiLeagueRemainTime:"),  BTFormatter.GetFormatedDateDiff(BTGameController.Instance.m_pvpC._secCloseLeague));

		// name
		_tUserName.text = BTLocalUser.Instance.GetUserName ();
		// The name, rating and league data all come from the last matched opponent held by the PvP
		// controller.
		_tEnemyName.text = BTGameController.Instance.m_pvpC.GetLastEnemyName();

		// rating
		_tRating.text = string.Format("{0}", BTGameController.Instance.m_pvpC._rating);
		_tEnemyRating.text = string.Format("{0}", BTGameController.Instance.m_pvpC.GetLastEnemyRating());

		// win lose
		_tWinLose.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiWinLoseFormat"), BTGameController.Instance.m_pvpC._winNum, BTGameController.Instance.m_pvpC._loseNum);

		int enemyLeagueVer = BTGameController.Instance.m_pvpC.GetLastEnemyLeagueVer();
		// An opponent whose league version differs from the player's current one has no record in
		// this league, so a localized placeholder replaces their win/loss line.
		if (enemyLeagueVer != BTGameController.Instance.m_pvpC._leagueVer) {
			_tEnemyWinLose.text = BTDataManager.Instance.GetLocalizedString("uiEnemyPvpNotInclude");
		} else {
			_tEnemyWinLose.text = string.Format(BTDataManager.Instance.GetLocalizedString("uiWinLoseFormat"), BTGameController.Instance.m_pvpC.GetLastEnemyWinNum(), BTGameController.Instance.m_pvpC.GetLastEnemyLoseNum());
		}

		// team
		_deckMinions.Clear();
		// Only items flagged _isOnDeck are kept; everything else in the inventory is skipped.
		List<BTItem> minions = BTGameController.Instance.m_myDeckC.GetAllItemList();
		int cMinion = 0;
		foreach (BTItem work in minions) {
			if (work._isOnDeck == false) {
				continue;
			}
			_deckMinions.Add(work);
			cMinion ++;
		}

		// sorting 강화도
		_deckMinions.Sort(CompareReinforce);
		// Shows at most ten entries. For example, 7 deck minions fill slots 0 to 6 and hide slots
		// 7 to 9, while 12 minions leave the two weakest after sorting off screen.
		for(int i=0; i<10; i++) {
			if (i < _deckMinions.Count) {
				BTItem work = _deckMinions[i];
				BTMinionData data = work as BTMinionData;
				_minionFrameMy[i].Reset(data._index, data._reinforce.GetValue(), true, null);
			} else {
				// 빈칸
				_minionFrameMy[i].Hide();
			}
		}
		_enemyMinions.Clear();
		// The enemy entries are copied into the local list so that the sort below does not reorder
		// the controller's own list.
		List<PvpEnemyData> enemyMinions = BTGameController.Instance.m_pvpC._pvpMinions;
		foreach (var item in enemyMinions) {
			_enemyMinions.Add(item);
		}


		// sorting
		_enemyMinions.Sort(CompareReinforcePVPData);
		for(int i=0; i<10; i++) {
			if (i < _enemyMinions.Count) {
				PvpEnemyData work = _enemyMinions[i];
				// Enemy frames get the _level field where the player's own frames get the
				// reinforce value.
				_minionFrameEnemy[i].Reset(work._index, work._level, true, null);
			} else {
				// 빈칸
				_minionFrameEnemy[i].Hide();
			}
		}

		_enemyMinions.Clear();

		// relic
		_deckRelics.Clear();
		List<BTItem> relics = BTGameController.Instance.m_relicC.GetAllItemList();
		int cRelic = 0;
		foreach (BTItem work in relics) {
			// Relic deck membership is asked of the relic controller by id, not read from the
			// item's _isOnDeck flag as for minions.
			if (BTGameController.Instance.m_relicC.IsOnDeck(work.GetId()) == false) {
				continue;
			}
			_deckRelics.Add(work);
			cRelic ++;
		}
		_deckRelics.Sort(CompareReinforce);
		for(int i=0; i<10; i++) {
			if (i < _deckRelics.Count) {
				BTItem work = _deckRelics[i];
				BTRelicData data = work as BTRelicData;
				_relicFrameMy[i].Reset(data._index, data._reinforce.GetValue(), true, null);
			} else {
				// 빈칸
				_relicFrameMy[i].Hide();
			}
		}

		_enemyRelics.Clear();
		List<PvpEnemyData> enemyRelics = BTGameController.Instance.m_pvpC._pvpRelics;
		foreach (var item in enemyRelics) {
			_enemyRelics.Add(item);
		}

		// sorting
		_enemyRelics.Sort(CompareReinforcePVPData);
		for(int i=0; i<10; i++) {
			
			if (i < _enemyRelics.Count) {
				PvpEnemyData work = _enemyRelics[i];
				_relicFrameEnemy[i].Reset(work._index, work._level, true, null);
			} else {
				// 빈칸
				_relicFrameEnemy[i].Hide();
			}
		}

		_enemyRelics.Clear();

		// The ticket count is shown against a fixed maximum of 5, e.g. "(3/5)".
		_tPvpTicket.text = string.Format("({0}/{1})", BTGameController.Instance.m_pvpC._tickets, 5);

	}




	/// <summary>
	/// Sorts in descending order of reinforce, and equal reinforce falls back to descending _rank.
	/// Example: reinforce 5 goes ahead of 3; two items at reinforce 4 with ranks 2 and 6 order as
	/// rank 6 first.
	/// </summary>
	private int CompareReinforce(BTItem itemX, BTItem itemY) {

		int xRein = itemX._reinforce.GetValue();
		int yRein = itemY._reinforce.GetValue();

		if (xRein == yRein) {
			int xVal = itemX._rank;
			int yVal = itemY._rank;
			return yVal.CompareTo(xVal);
		} else {
			return yRein.CompareTo(xRein);
		}
	}

	/// <summary>
	/// Sorts in descending order of _level only. List.Sort is not stable, so entries with equal
	/// levels can come out in any order.
	/// </summary>
	private int CompareReinforcePVPData(PvpEnemyData itemX, PvpEnemyData itemY) {
		int xRein = itemX._level;
		int yRein = itemY._level;
		return yRein.CompareTo(xRein);
	}
}
