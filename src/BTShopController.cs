/*
 * Runs the in-game shop: it builds five fixed catalogues of shop entries, shows the selected one
 * two entries per row in a TableView, and turns a tap on an entry into payment and reward.
 * StartShop checks the entry's cost type and takes payment by rewarded ad, in-app purchase,
 * diamonds or honor. ProvideProducts then grants each product, counts the purchase and saves the
 * user. Double speed, tenfold power and ad gold are timed entries in a BTUpgradeController under
 * three fixed indexes. The StartUpgrade, UpdateUpgrade and CompleteUpgrade methods keep the
 * matching ad buttons in step with those timers. Init must run before any other member, because
 * every lookup reads the lists and the controller it sets up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using Tacticsoft;
using UnityEngine.Analytics;

public class BTShopController : MonoBehaviour, ITableViewDataSource {
	/// <summary>
	/// Entries shown side by side in one table row; row and entry index convert through this value
	/// in GetCellForRowInTableView.
	/// </summary>
	const int NUM_PARTS = 2;

	/// <summary>
	/// Keys for the three timed effects in the upgrade controller; the same numbers are checked in
	/// StartUpgrade, CompleteUpgrade and UpdateUpgrade to find which ad button to update.
	/// </summary>
	public const int UPGRADE_INDEX_SPEED_UP = 121;
	public const int UPGRADE_INDEX_POWER_UP = 122;
	public const int UPGRADE_INDEX_GET_GOLD = 123;

	public CellShop m_cellPrefab;
	public TableView m_mainTableV;

	public Toggle _toggleItem;
	public Toggle _toggleResource;
	public Toggle _togglePackage;
	public Toggle _toggleBuff;
	public Toggle _toggleRandomBox;

	/// <summary>
	/// One catalogue per tab, filled by the Reload methods in Init; shop indexes 0 to 34 appear
	/// once across all five lists, which GetShopData relies on.
	/// </summary>
	List<BTShopData> _itemShopList;
	List<BTShopData> _buffShopList;
	List<BTShopData> _resourceShopList;
	List<BTShopData> _packageShopList;
	List<BTShopData> _randomBoxShopList;

	/// <summary>
	/// Tab currently shown; it picks the list for the table and decides which ad buttons the
	/// upgrade callbacks may touch.
	/// </summary>
	SHOP_CATEGORY _category;

	/// <summary>
	/// Holds the running timed effects; taken from the same GameObject in Init, so every method
	/// that uses it needs Init to have run first.
	/// </summary>
	BTUpgradeController _upgradeC;

	/// <summary>
	/// Starts purchasing setup each time the shop tab is opened, before any CASH entry can reach
	/// Purchaser.
	/// </summary>
	public void OnTabbed() {
		Purchaser.Instance.InitializePurchasing();
	}

	/// <summary>
	/// Sets up the controller, the catalogues, the table, the saved timers and the tab listeners,
	/// in that order.
	/// </summary>
	public void Init() {
		_upgradeC = GetComponent<BTUpgradeController>();
		_upgradeC.Init(0.03f);

		_itemShopList = new List<BTShopData>();
		_buffShopList = new List<BTShopData>();
		_resourceShopList = new List<BTShopData>();
		_packageShopList = new List<BTShopData>();
		_randomBoxShopList = new List<BTShopData>();

		// Each reload clears its list before adding, so calling them again does not duplicate
		// entries.
		ReloadItemShop();
		ReloadBuffShop();
		ReloadResourceShop();
		ReloadPackageShop();
		ReloadRandomBoxShop();

		_category = SHOP_CATEGORY.ITEM;

		// The data source is assigned only after the lists exist and the category is set, because
		// the table asks for row counts and cells through this object.
		m_mainTableV.dataSource = this;

		// Restores effects saved with an absolute end time; only those ending after now are
		// restarted, and expired ones are dropped without a callback.
		double _endTime2 = BTLocalUser.Instance.GetLoadedShopSpeed2Time();
		double now = Formula.GetUnixTimeStampUTC();
		if(_endTime2 > now) {
			// Double speed is shown through the global time scale, so it must be set again here
			// when a saved speed-up is still running.
			Time.timeScale = 2.0f;
			_upgradeC.StartUpgrade(UPGRADE_INDEX_SPEED_UP, _endTime2, false);
		}

		double _endTime10 = BTLocalUser.Instance.GetLoadedShopPowerup10Time();
		if(_endTime10 > now) {
			_upgradeC.StartUpgrade(UPGRADE_INDEX_POWER_UP, _endTime10, false);
		}

		double _endTimeGetGold = BTLocalUser.Instance.GetLoadedShopGetGoldTime();
		if(_endTimeGetGold > now) {
			_upgradeC.StartUpgrade(UPGRADE_INDEX_GET_GOLD, _endTimeGetGold, false);
		}

		// Reports the restored state, so a session that starts with no running effects still sends
		// 0 for both flags.
		NotifyIngameHyogwa();

		// Old listeners are removed first so that a second Init call does not make one tab change
		// fire twice.
		_toggleItem.onValueChanged.RemoveAllListeners();
		_toggleItem.onValueChanged.AddListener(ToggleTabItem);

		_toggleResource.onValueChanged.RemoveAllListeners();
		_toggleResource.onValueChanged.AddListener(ToggleTabResource);

		_togglePackage.onValueChanged.RemoveAllListeners();
		_togglePackage.onValueChanged.AddListener(ToggleTabPackage);

		_toggleBuff.onValueChanged.RemoveAllListeners();
		_toggleBuff.onValueChanged.AddListener(ToggleTabBuff);

		_toggleRandomBox.onValueChanged.RemoveAllListeners();
		_toggleRandomBox.onValueChanged.AddListener(ToggleTabRandomBox);
	}

	/// <summary>
	/// Both state checks just ask the controller whether the matching timed effect is running.
	/// </summary>
	public bool IsSpeed2State() {
		if(_upgradeC.IsUpgrading(UPGRADE_INDEX_SPEED_UP)) {
			return true;
		}
		return false;
	}

	public bool IsPower10State() {
		if(_upgradeC.IsUpgrading(UPGRADE_INDEX_POWER_UP)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sends 1 or 0 for the speed-up and power-up flags to BTValueChangeDetector, based on whether
	/// each timer is running. It is called after every change to those two timers.
	/// </summary>
	public void NotifyIngameHyogwa() {
		if(_upgradeC.IsUpgrading(UPGRADE_INDEX_SPEED_UP)) {
			BTValueChangeDetector.Instance.Detect_Value_Int((int) BT_VALUE_CHANGE_TYPE.BEHAVIOUR_ON_SPEED_UP_2, 1);
		} else {
			BTValueChangeDetector.Instance.Detect_Value_Int((int) BT_VALUE_CHANGE_TYPE.BEHAVIOUR_ON_SPEED_UP_2, 0);
		}

		if(_upgradeC.IsUpgrading(UPGRADE_INDEX_POWER_UP)) {
			BTValueChangeDetector.Instance.Detect_Value_Int((int) BT_VALUE_CHANGE_TYPE.BEHAVIOUR_ON_POWER_UP_10, 1);
		} else {
			BTValueChangeDetector.Instance.Detect_Value_Int((int) BT_VALUE_CHANGE_TYPE.BEHAVIOUR_ON_POWER_UP_10, 0);
		}
	}

	/// <summary>
	/// Entry point for a tap on a shop entry. The entry's cost type picks the payment path: ads
	/// grant at once, cash goes to Purchaser, and diamonds and honor open a confirmation popup
	/// whose callback pays and grants.
	/// </summary>
	public void StartShop(int shopIndex) {
		BTShopData data = GetShopData(shopIndex);
		if(data == null) {
			Debug.LogError("NOT EXIST SHOPITE:" + shopIndex);
		}

		switch(data._costType) {

		// Only entries 0, 3 and 10 use ADS, and each picks its own ad method and analytics tag.
		case SHOP_COST_TYPE.ADS:
			if(shopIndex == 0) {
				ShowRewardedAd_Speed2();
				Analytics.CustomEvent("ShowAd", new Dictionary<string, object>() { { "timing", "speed2" } });
			} else if(shopIndex == 3) {
				ShowRewardedAd_PowerUp();
				Analytics.CustomEvent("ShowAd", new Dictionary<string, object>() { { "timing", "power10" } });
			} else if(shopIndex == 10) {
				ShowRewardedAd_GetGold();
				Analytics.CustomEvent("ShowAd", new Dictionary<string, object>() { { "timing", "get_gold" } });
			}
			// The grant runs right after the show call and does not wait for the ad result
			// handlers below, which react only to a failure.
			ProvideProducts(shopIndex);
			break;

		// In-app purchases are refused with popup 41 until the FIRST_STAGE50 tutorial is done.
		case SHOP_COST_TYPE.CASH:
			bool _isDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
			if(!_isDone) {
				PopupManager.Instance.Show(POPUP.COMMON, 0, 41);
				return;
			}

			Purchaser.Instance.BuyPurchase_ByIndex(shopIndex);
			break;

		// The diamond balance is checked before the popup opens; the spend, grant, close and
		// analytics all happen only when the popup's confirm callback runs.
		case SHOP_COST_TYPE.DIA:
			if(!BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, data._cost)) {
				PopupManager.Instance.Show(POPUP.COMMON, 0, 0);
				return;
			}

			PopupManager.Instance.Show(POPUP.ITEM_PURCHASE, (uint) data._cost, shopIndex,
				delegate () {
					BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(data._cost));
					ProvideProducts(shopIndex);
					PopupManager.Instance.CloseLastPopup();

					string _timing = string.Format("shop_dia_{0}", shopIndex);
					Analytics.CustomEvent("UseDia", new Dictionary<string, object>() {
						{ "num_dia", data._cost },
						{ "timing", _timing }
					});

				}
			);
			break;

		// Price that rises with each purchase. For entries 6 to 9, the cost is the base cost plus
		// 100 for each earlier purchase: 300 base with 2 earlier buys gives 500.
		case SHOP_COST_TYPE.DIA_DESC:
			int _costDia = data._cost;
			// These four indexes are the whole buff list, so every DIA_DESC entry in the catalogue
			// gets the rising price.
			if(data._index == 6 || data._index == 8 || data._index == 7 || data._index == 9) {
				int numBuy = BTLocalUser.Instance.GetNumBuyShopItem(data._index);
				_costDia = data._cost + 100 * numBuy;
			}
			if(!BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, _costDia)) {
				PopupManager.Instance.Show(POPUP.COMMON, 0, 0);
				return;
			}

			// The callback captures the raised price, so the amount spent equals the amount shown
			// and checked.
			PopupManager.Instance.Show(POPUP.ITEM_PURCHASE, (uint) _costDia, shopIndex,
				delegate () {
					BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(_costDia));
					ProvideProducts(shopIndex);
					PopupManager.Instance.CloseLastPopup();

					string _timing = string.Format("shop_dia_buff_{0}", shopIndex);
					Analytics.CustomEvent("UseDia", new Dictionary<string, object>() {
						{ "num_dia", _costDia },
						{ "timing", _timing }
					});
				}
			);
            break;

		// Honor buys a random relic, so it checks both the honor balance (popup 61) and free relic
		// inventory space (popup 5) before the confirm popup.
		case SHOP_COST_TYPE.HONOR:
			if(!BTLocalUser.Instance.IsFullToken(TOKEN.HONOR, data._cost)) {
				PopupManager.Instance.Show(POPUP.COMMON, 0, 61);
				return;
			}

			bool _isFull = BTGameController.Instance.m_relicC.IsFullInven();
			if(_isFull) {
				PopupManager.Instance.Show(POPUP.COMMON, 0, 5);
				return;
			}

			int _cost = data._cost;
			// Here the popup is closed before the grant, and honor is spent after ProvideProducts
			// has drawn and added the relic.
			PopupManager.Instance.Show(POPUP.RANDOM_BOX_PURCHASE, (uint) _cost, shopIndex,
				delegate () {
					PopupManager.Instance.CloseLastPopup();
					ProvideProducts(shopIndex);
					BTLocalUser.Instance.SpendToken(TOKEN.HONOR, new BTDouble(_cost));

					string _timing = string.Format("shop_random_box_{0}", shopIndex);
					Analytics.CustomEvent("UseHonor", new Dictionary<string, object>() {
						{ "num_honor", _cost },
						{ "timing", _timing }
					});

				}
			);
			break;
        default:
            Debug.LogError("NOT Allowed!!!");
            break;
		}
	}

	/// <summary>
	/// Grants every product of an entry, raises that entry's purchase count, saves, runs buff side
	/// effects, then redraws the table. Any path that completes a purchase goes through here.
	/// </summary>
	public void ProvideProducts(int shopIndex) {
		BTShopData data = GetShopData(shopIndex);
		if(data == null) {
			Debug.LogError("NOT EXIST SHOPITE:" + shopIndex);
		}

		for(int i = 0; i < data._products.Count; i++) {
			BTShopProduct _product = data._products[i];
			switch(_product._type) {

            // Gold is based on the quest controller's current gold per second, not on the product
            // value.
            case SHOP_PRODUCT_TYPE.GOLD:
                BTDouble _lastReward = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();

                // For the ad entry 10, the product value (900) is used as the duration of the
                // GET_GOLD timer, which disables the ad button until it ends. The gold paid is 300
                // seconds' worth of the current rate.
                if (shopIndex == 10) {
                    _upgradeC.StartUpgradeWithRemainTime(UPGRADE_INDEX_GET_GOLD, _product._value, false);
                    _lastReward.Multiple(5 * 60);
                    BTLocalUser.Instance.AddToken(TOKEN.GOLD, _lastReward);
                } else {
                    // Other gold entries pay 6000 seconds' worth of the rate; entry 11's product
                    // value of 22500 is not read.
                    _lastReward.Multiple(100 * 60);
                    BTLocalUser.Instance.AddToken(TOKEN.GOLD, _lastReward);
                }
				break;

			// Flat currency products add their product value to the matching token.
			case SHOP_PRODUCT_TYPE.DIA:
				BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(_product._value));
				break;

			case SHOP_PRODUCT_TYPE.HONOR:
				BTLocalUser.Instance.AddToken(TOKEN.HONOR, new BTDouble(_product._value));
				break;

			case SHOP_PRODUCT_TYPE.MEDAL:
				BTLocalUser.Instance.AddToken(TOKEN.MEDAL, new BTDouble(_product._value));
				break;

			// The value is a duration in seconds: entry 0's 1200 adds that many seconds of double
			// speed.
			case SHOP_PRODUCT_TYPE.SPEED_UP_2:
				ProvideSpeed2(_product._value);
				break;

			case SHOP_PRODUCT_TYPE.POWER_UP_10:
				ProvidePowerup10(_product._value);
				break;

			// Random.Range with ints returns 0 to 99, so a value below 50 means a 50% chance of a
			// rank 0 relic and otherwise rank 1.
			case SHOP_PRODUCT_TYPE.RANDOM_BOX_1:
                
                int _rnd = UnityEngine.Random.Range(0, 100);

                int _reIndex = -1;

                if (_rnd < 50) {
                    _reIndex = BTDataManager.Instance.GetRandomRelicIndex_fromRank(0);
                } else {
                    _reIndex = BTDataManager.Instance.GetRandomRelicIndex_fromRank(1);
                }

                // -1 means no relic index came back, so nothing is added and no effect popup is
                // shown.
                if (_reIndex != -1)
                {
                    BTGameController.Instance.m_relicC.AppendRelic(_reIndex);
                    PopupManager.Instance.Show(POPUP.FX_RANDOM_BOX, (uint)_reIndex, shopIndex);
                }
                break;

            // 70 of 100 rolls give rank 1, the other 30 give rank 2.
            case SHOP_PRODUCT_TYPE.RANDOM_BOX_2:
                    int _rnd2 = UnityEngine.Random.Range(0, 100);

                    int _reIndex2 = -1;

                    if (_rnd2 < 70)
                    {
                        _reIndex2 = BTDataManager.Instance.GetRandomRelicIndex_fromRank(1);
                    }
                    else
                    {
                        _reIndex2 = BTDataManager.Instance.GetRandomRelicIndex_fromRank(2);
                    }

                    if (_reIndex2 != -1)
                    {
                        BTGameController.Instance.m_relicC.AppendRelic(_reIndex2);
                        PopupManager.Instance.Show(POPUP.FX_RANDOM_BOX, (uint)_reIndex2, shopIndex);
                    }
                    break;

            // 70% rank 2, 30% rank 3; same -1 guard as the other boxes.
            case SHOP_PRODUCT_TYPE.RANDOM_BOX_3:
                    int _rnd3 = UnityEngine.Random.Range(0, 100);

                    int _reIndex3 = -1;

                    if (_rnd3 < 70)
                    {
                        _reIndex3 = BTDataManager.Instance.GetRandomRelicIndex_fromRank(2);
                    }
                    else
                    {
                        _reIndex3 = BTDataManager.Instance.GetRandomRelicIndex_fromRank(3);
                    }

                    if (_reIndex3 != -1)
                    {
                        BTGameController.Instance.m_relicC.AppendRelic(_reIndex3);
                        PopupManager.Instance.Show(POPUP.FX_RANDOM_BOX, (uint)_reIndex3, shopIndex);
                    }
                    break;

            // 80% rank 3, 20% rank 4.
            case SHOP_PRODUCT_TYPE.RANDOM_BOX_4:
                    int _rnd4 = UnityEngine.Random.Range(0, 100);

                    int _reIndex4 = -1;

                    if (_rnd4 < 80)
                    {
                        _reIndex4 = BTDataManager.Instance.GetRandomRelicIndex_fromRank(3);
                    }
                    else
                    {
                        _reIndex4 = BTDataManager.Instance.GetRandomRelicIndex_fromRank(4);
                    }

                    if (_reIndex4 != -1)
                    {
                        BTGameController.Instance.m_relicC.AppendRelic(_reIndex4);
                        PopupManager.Instance.Show(POPUP.FX_RANDOM_BOX, (uint)_reIndex4, shopIndex);
                    }
                    break;

            // 90% rank 4, 10% rank 5.
            case SHOP_PRODUCT_TYPE.RANDOM_BOX_5:
                    int _rnd5 = UnityEngine.Random.Range(0, 100);

                    int _reIndex5 = -1;

                    if (_rnd5 < 90)
                    {
                        _reIndex5 = BTDataManager.Instance.GetRandomRelicIndex_fromRank(4);
                    }
                    else
                    {
                        _reIndex5 = BTDataManager.Instance.GetRandomRelicIndex_fromRank(5);
                    }

                    if (_reIndex5 != -1)
                    {
                        BTGameController.Instance.m_relicC.AppendRelic(_reIndex5);
                        PopupManager.Instance.Show(POPUP.FX_RANDOM_BOX, (uint)_reIndex5, shopIndex);
                    }
                    break;

			default:
				break;
			}
		}

		// This count feeds the DIA_DESC price in StartShop, so each grant for entries 6 to 9
		// raises their next price by 100.
		int _cnt = BTLocalUser.Instance.GetNumBuyShopItem(shopIndex);
		_cnt++;
		BTLocalUser.Instance.SetNumBuyShopItem(shopIndex, _cnt);

		// Entry 7 also adds one dungeon ticket token, on top of its BUFF_DUNGEON_TICKET product.
		if(shopIndex == 7) {
			BTLocalUser.Instance.AddToken(TOKEN.DUNGEON_TICKET, new BTDouble(1));
		}

		// Saved after tokens and counts change, and before the buff pass below.
		BTLocalUser.Instance.SaveMB();

		// Second pass over the same products for buff side effects; only the dungeon ticket calls
		// out, to the dungeon controller.
		for(int i = 0; i < data._products.Count; i++) {
			BTShopProduct _product = data._products[i];
			switch(_product._type) {

			case SHOP_PRODUCT_TYPE.BUFF_DUNGEON_MATERIAL:
                break;

			case SHOP_PRODUCT_TYPE.BUFF_DUNGEON_TICKET:
                BTGameController.Instance.m_dungeonC.TouchTicket();
                break;

			case SHOP_PRODUCT_TYPE.BUFF_JUMP:
				break;

			case SHOP_PRODUCT_TYPE.BUFF_MEDAL:
                break;
			}
		}

		// Redraws the table so prices from the new purchase count and the button states are shown.
		m_mainTableV.ReloadData();
	}

	/// <summary>
	/// Adds sec seconds of double speed. If one is already running, the remaining time is carried
	/// over: 300 s left plus a 1200 s purchase restarts the timer at 1500 s.
	/// </summary>
	public void ProvideSpeed2(int sec) {
		if(_upgradeC.IsUpgrading(UPGRADE_INDEX_SPEED_UP)) {
			double _remainTime = _upgradeC.GetRemainTime(UPGRADE_INDEX_SPEED_UP);

			double _newRemainTime = _remainTime + (double)sec;

			// The running entry is force-completed before it is restarted with the combined time,
			// instead of being extended in place.
			_upgradeC.ForceComplete(UPGRADE_INDEX_SPEED_UP);
			_upgradeC.StartUpgradeWithRemainTime(UPGRADE_INDEX_SPEED_UP, _newRemainTime, false);
		} else {
			_upgradeC.StartUpgradeWithRemainTime(UPGRADE_INDEX_SPEED_UP, sec, false);
		}
		// Set after the restart, so the game is left at double speed whatever the force-complete
		// step led to.
		Time.timeScale = 2.0f;

		NotifyIngameHyogwa();
	}

	/// <summary>
	/// Same carry-over as ProvideSpeed2 for the power-up timer, but with no time scale change.
	/// </summary>
	public void ProvidePowerup10(int sec) {
		if(_upgradeC.IsUpgrading(UPGRADE_INDEX_POWER_UP)) {
			double _remainTime = _upgradeC.GetRemainTime(UPGRADE_INDEX_POWER_UP);

			double _newRemainTime = _remainTime + (double)sec;

			_upgradeC.ForceComplete(UPGRADE_INDEX_POWER_UP);
			_upgradeC.StartUpgradeWithRemainTime(UPGRADE_INDEX_POWER_UP, _newRemainTime, false);
		} else {
			_upgradeC.StartUpgradeWithRemainTime(UPGRADE_INDEX_POWER_UP, sec, false);
		}

		NotifyIngameHyogwa();
	}

	/// <summary>
	/// Linear search of the five lists in a fixed order, returning the first entry whose index
	/// matches, or null when none does.
	/// </summary>
	public BTShopData GetShopData(int shopIndex) {
		for(int i = 0; i < _itemShopList.Count; i++) {
			BTShopData _data = _itemShopList[i];
			if(_data._index == shopIndex) {
				return _data;
			}
		}

		for(int i = 0; i < _buffShopList.Count; i++) {
			BTShopData _data = _buffShopList[i];
			if(_data._index == shopIndex) {
				return _data;
			}
		}

		for(int i = 0; i < _resourceShopList.Count; i++) {
			BTShopData _data = _resourceShopList[i];
			if(_data._index == shopIndex) {
				return _data;
			}
		}

		for(int i = 0; i < _packageShopList.Count; i++) {
			BTShopData _data = _packageShopList[i];
			if(_data._index == shopIndex) {
				return _data;
			}
		}

		for(int i = 0; i < _randomBoxShopList.Count; i++) {
			BTShopData _data = _randomBoxShopList[i];
			if(_data._index == shopIndex) {
				return _data;
			}
		}
		return null;
	}

	/// <summary>
	/// Each tab handler acts only on the toggle turning on, so the toggle that turns off in the
	/// same switch does not reload the table again.
	/// </summary>
	public void ToggleTabItem(bool isOn) {
		if(isOn) {
			_category = SHOP_CATEGORY.ITEM;
			m_mainTableV.ReloadData();
		}
	}

	public void ToggleTabBuff(bool isOn) {
		if(isOn) {
			_category = SHOP_CATEGORY.BUFF;
			m_mainTableV.ReloadData();
		}
	}

	public void ToggleTabResource(bool isOn) {
		if(isOn) {
			_category = SHOP_CATEGORY.RESOURCE;
			m_mainTableV.ReloadData();
		}
	}

	public void ToggleTabPackage(bool isOn) {
		if(isOn) {
			_category = SHOP_CATEGORY.PACKAGE;
			m_mainTableV.ReloadData();
		}
	}

	public void ToggleTabRandomBox(bool isOn) {
		if(isOn) {
			_category = SHOP_CATEGORY.RANDOM_BOX;
			m_mainTableV.ReloadData();
		}
	}

	/// <summary>
	/// Maps the current tab to its list; an unknown category logs an error and returns null.
	/// </summary>
	List<BTShopData> GetCurrentList() {
		switch(_category) {
		case SHOP_CATEGORY.ITEM:
			return _itemShopList;

		case SHOP_CATEGORY.BUFF:
			return _buffShopList;

		case SHOP_CATEGORY.RESOURCE:
			return _resourceShopList;

		case SHOP_CATEGORY.PACKAGE:
			return _packageShopList;

		case SHOP_CATEGORY.RANDOM_BOX:
			return _randomBoxShopList;

		default:
            Debug.LogError("NOT Allowed!!!");
            break;
		}
		return null;
	}

	/// <summary>
	/// Remaining seconds truncated to int, or 0 when the controller has no entry for the index.
	/// </summary>
	public int GetUpgradeRemainTime(int upgradeIndex) {
		if(_upgradeC.IsExist(upgradeIndex)) {
			double _time = _upgradeC.GetRemainTime(upgradeIndex);
			return (int)_time;
		}
		return 0;
	}

	/// <summary>
	/// Absolute end time from the controller, or 0 when no entry exists.
	/// </summary>
	public double GetUpgradeEndTime(int upgradeIndex) {
		if(_upgradeC.IsExist(upgradeIndex)) {
			return _upgradeC.GetEndTime(upgradeIndex);
		}
		return 0;
	}

	/// <summary>
	/// Sets the global time scale to 10; nothing here sets it back except CompleteUpgrade for the
	/// speed-up index.
	/// </summary>
	public void TestSpeedup10() {
		Time.timeScale = 10.0f;
	}

	/// <summary>
	/// Ends a timed entry at once if it exists, and does nothing otherwise.
	/// </summary>
	public void TestStopItemDegree(int degreeIndex) {
		if(_upgradeC.IsExist(degreeIndex)) {
			_upgradeC.ForceComplete(degreeIndex);
		}
	}

	/// <summary>
	/// Item tab: entries 0 to 5, where product values are effect durations in seconds (1200, 43200,
	/// 86400, 1800, 3600, 86400).
	/// </summary>
	void ReloadItemShop() {
		_itemShopList.Clear();
		_itemShopList.Add(new BTShopData(0, "20분2배속", SHOP_CATEGORY.ITEM, SHOP_COST_TYPE.ADS, 0, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.SPEED_UP_2, 1200)));
		_itemShopList.Add(new BTShopData(1, "12시간2배속", SHOP_CATEGORY.ITEM, SHOP_COST_TYPE.DIA, 1000, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.SPEED_UP_2, 43200)));
		_itemShopList.Add(new BTShopData(2, "24시간2배속", SHOP_CATEGORY.ITEM, SHOP_COST_TYPE.CASH, 1100, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.SPEED_UP_2, 86400)));

		_itemShopList.Add(new BTShopData(3, "30분공격력10배", SHOP_CATEGORY.ITEM, SHOP_COST_TYPE.ADS, 0, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.POWER_UP_10, 1800)));
		_itemShopList.Add(new BTShopData(4, "60분공격력10배", SHOP_CATEGORY.ITEM, SHOP_COST_TYPE.DIA, 200, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.POWER_UP_10, 3600)));
		_itemShopList.Add(new BTShopData(5, "24시간공격력10배", SHOP_CATEGORY.ITEM, SHOP_COST_TYPE.CASH, 1100, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.POWER_UP_10, 86400)));
	}

	/// <summary>
	/// Buff tab: entries 6 to 9, all DIA_DESC with base cost 300, so StartShop's rising price
	/// applies to each.
	/// </summary>
	void ReloadBuffShop() {
		_buffShopList.Clear();
		_buffShopList.Add(new BTShopData(6, "영혼석버프", SHOP_CATEGORY.BUFF, SHOP_COST_TYPE.DIA_DESC, 300, 10, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.BUFF_MEDAL, 1)));
		_buffShopList.Add(new BTShopData(7, "던전티켓", SHOP_CATEGORY.BUFF, SHOP_COST_TYPE.DIA_DESC, 300, 5, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.BUFF_DUNGEON_TICKET, 1)));
		_buffShopList.Add(new BTShopData(8, "던전재료", SHOP_CATEGORY.BUFF, SHOP_COST_TYPE.DIA_DESC, 300, 10, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.BUFF_DUNGEON_MATERIAL, 1)));
		_buffShopList.Add(new BTShopData(9, "건너뛰기", SHOP_CATEGORY.BUFF, SHOP_COST_TYPE.DIA_DESC, 300, 10, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.BUFF_JUMP, 1)));
	}

	/// <summary>
	/// Resource tab: ad and diamond gold entries 10 and 11, then cash diamond entries 12 to 23. The
	/// event entries grant twice the amount of the plain entries at the same cost, for example 220
	/// against 110.
	/// </summary>
	void ReloadResourceShop() {
		_resourceShopList.Clear();
		_resourceShopList.Add(new BTShopData(10, "광고골드획득", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.ADS, 0, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.GOLD, 900)));
		_resourceShopList.Add(new BTShopData(11, "골드획득", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.DIA, 100, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.GOLD, 22500)));

		_resourceShopList.Add(new BTShopData(12, "다이아110더블", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 1100, 1, SHOP_EVENT.ONE_PLUS_ONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 220)));
		_resourceShopList.Add(new BTShopData(13, "다이아550더블", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 5500, 1, SHOP_EVENT.ONE_PLUS_ONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 1100)));
		_resourceShopList.Add(new BTShopData(14, "다이아1100더블", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 11000, 1, SHOP_EVENT.ONE_PLUS_ONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 2200)));
		_resourceShopList.Add(new BTShopData(15, "다이아2750더블", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 27500, 1, SHOP_EVENT.ONE_PLUS_ONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 5500)));
		_resourceShopList.Add(new BTShopData(16, "다이아5500더블", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 55000, 1, SHOP_EVENT.ONE_PLUS_ONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 11000)));
		_resourceShopList.Add(new BTShopData(17, "다이아11000더블", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 110000, 1, SHOP_EVENT.ONE_PLUS_ONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 22000)));

		_resourceShopList.Add(new BTShopData(18, "다이아110", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 1100, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 110)));
		_resourceShopList.Add(new BTShopData(19, "다이아550", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 5500, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 560)));
		_resourceShopList.Add(new BTShopData(20, "다이아1100", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 11000, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 1150)));
		_resourceShopList.Add(new BTShopData(21, "다이아2750", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 27500, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 3050)));
		_resourceShopList.Add(new BTShopData(22, "다이아5500", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 55000, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 6500)));
		_resourceShopList.Add(new BTShopData(23, "다이아11000", SHOP_CATEGORY.RESOURCE, SHOP_COST_TYPE.CASH, 110000, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 13500)));
	}

	/// <summary>
	/// Package tab: entries 24 to 29, each with two products added through AddProduct, so
	/// ProvideProducts grants both.
	/// </summary>
	void ReloadPackageShop() {
		_packageShopList.Clear();

		BTShopData _data = new BTShopData(24, "2배속1주일권", SHOP_CATEGORY.PACKAGE, SHOP_COST_TYPE.CASH, 6600, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.SPEED_UP_2, 604800));
		_data.AddProduct(new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 200));
		_packageShopList.Add(_data);

		_data = new BTShopData(25, "초심자패키지", SHOP_CATEGORY.PACKAGE, SHOP_COST_TYPE.CASH, 3300, 1, SHOP_EVENT.JUST_ONE_CHANCE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 300));
		_data.AddProduct(new BTShopProduct(SHOP_PRODUCT_TYPE.MEDAL, 2000));
        _packageShopList.Add(_data);

        _data = new BTShopData(26, "중급자패키지", SHOP_CATEGORY.PACKAGE, SHOP_COST_TYPE.CASH, 11000, 1, SHOP_EVENT.JUST_ONE_CHANCE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 1000));
		_data.AddProduct(new BTShopProduct(SHOP_PRODUCT_TYPE.MEDAL, 5000));
		_packageShopList.Add(_data);

		_data = new BTShopData(27, "상급자패키지", SHOP_CATEGORY.PACKAGE, SHOP_COST_TYPE.CASH, 33000, 1, SHOP_EVENT.JUST_ONE_CHANCE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 3000));
		_data.AddProduct(new BTShopProduct(SHOP_PRODUCT_TYPE.MEDAL, 10000));
		_packageShopList.Add(_data);

		_data = new BTShopData(28, "휴먼패키지", SHOP_CATEGORY.PACKAGE, SHOP_COST_TYPE.CASH, 11000, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 800));
		_data.AddProduct(new BTShopProduct(SHOP_PRODUCT_TYPE.HONOR, 800));
		_packageShopList.Add(_data);

		_data = new BTShopData(29, "오크패키지", SHOP_CATEGORY.PACKAGE, SHOP_COST_TYPE.CASH, 33000, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.DIA, 2400));
		_data.AddProduct(new BTShopProduct(SHOP_PRODUCT_TYPE.HONOR, 2500));
		_packageShopList.Add(_data);
	}

	/// <summary>
	/// Random box tab: entries 30 to 34 cost honor and map one-to-one to RANDOM_BOX_1 through
	/// RANDOM_BOX_5.
	/// </summary>
	void ReloadRandomBoxShop() {
		_randomBoxShopList.Clear();

		BTShopData _data = new BTShopData(30, "초급보물뽑기", SHOP_CATEGORY.RANDOM_BOX, SHOP_COST_TYPE.HONOR, 100, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.RANDOM_BOX_1, 1));
		_randomBoxShopList.Add(_data);

		_data = new BTShopData(31, "중급보물뽑기", SHOP_CATEGORY.RANDOM_BOX, SHOP_COST_TYPE.HONOR, 300, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.RANDOM_BOX_2, 1));
        _randomBoxShopList.Add(_data);

        _data = new BTShopData(32, "고급보물뽑기", SHOP_CATEGORY.RANDOM_BOX, SHOP_COST_TYPE.HONOR, 800, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.RANDOM_BOX_3, 1));
        _randomBoxShopList.Add(_data);

        _data = new BTShopData(33, "최고급보물뽑기", SHOP_CATEGORY.RANDOM_BOX, SHOP_COST_TYPE.HONOR, 2000, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.RANDOM_BOX_4, 1));
        _randomBoxShopList.Add(_data);

        _data = new BTShopData(34, "레전드 보물뽑기", SHOP_CATEGORY.RANDOM_BOX, SHOP_COST_TYPE.HONOR, 5000, -1, SHOP_EVENT.NONE, new BTShopProduct(SHOP_PRODUCT_TYPE.RANDOM_BOX_5, 1));
        _randomBoxShopList.Add(_data);
	}

	#region Tacticsoft TableView Delegate
	/// <summary>
	/// Rows are the list size divided by two and rounded up: the 5 random boxes need 3 rows and the
	/// 4 buffs need 2.
	/// </summary>
	public int GetNumberOfRowsForTableView(TableView tableView) {
		switch(_category) {
		case SHOP_CATEGORY.ITEM:
			return (_itemShopList.Count + 1) / 2;

		case SHOP_CATEGORY.BUFF:
			return (_buffShopList.Count + 1) / 2;

		case SHOP_CATEGORY.RESOURCE:
			return (_resourceShopList.Count + 1) / 2;

		case SHOP_CATEGORY.PACKAGE:
			return (_packageShopList.Count + 1) / 2;

		case SHOP_CATEGORY.RANDOM_BOX:
			return (_randomBoxShopList.Count + 1) / 2;

		default:
            Debug.LogError("NOT Allowed!!!");
            break;
		}
		return 0;
	}

	/// <summary>
	/// Row height scales with screen width: a 1080-pixel-wide screen gives 300-pixel rows.
	/// </summary>
	public float GetHeightForRowInTableView(TableView tableView, int row) {
		// base size 3.6
		return Screen.width / 3.6f;
	}

	/// <summary>
	/// Fills both parts of a row from the current list, reusing a pooled cell when the table has
	/// one.
	/// </summary>
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row) {
		List<BTShopData> _shopList = GetCurrentList();

		// Cells are reused by the prefab's identifier, so every part must be either reset or
		// cleared here to avoid leftover data from another row.
		var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CellShop;
		if(cell == null) {
			cell = Instantiate<CellShop>(m_cellPrefab);
		}

		for(int col = 0; col < NUM_PARTS; col++) {
			CellShopPart cellPart = cell._parts[col];
			// Entry index is col + row * 2: row 1, col 1 is entry 3. With an odd count, the last
			// row's second part has no entry and is cleared.
			int index = col + row * NUM_PARTS;
			if(index < _shopList.Count) {	// exists data of Part.
				BTShopData shopData = _shopList[index];
				cellPart.ResetData(shopData);
			} else {	// empty part.
				cellPart.Clear();
			}
		}
		return cell;
	}
	#endregion Tacticsoft TableView Delegate

	/// <summary>
	/// Disables the ad button for a timed effect when its tab is shown. Positions come from the
	/// list layout: entry 0 sits at row 0 part 0, entry 3 at row 1 part 1, and entry 10 is first in
	/// the resource list at row 0 part 0.
	/// </summary>
	public void StartUpgrade(int index) {
		if(_category == SHOP_CATEGORY.RESOURCE) {
			if(index == UPGRADE_INDEX_GET_GOLD) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(0);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[0];
					_part._btnAds.interactable = false;
				}
			}
		} else if(_category == SHOP_CATEGORY.ITEM) {
			if(index == UPGRADE_INDEX_SPEED_UP) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(0);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[0];
					_part._btnAds.interactable = false;
				}
			} else if(index == UPGRADE_INDEX_POWER_UP) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(1);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[1];
					_part._btnAds.interactable = false;
				}
			}
		}		
	}
	
	/// <summary>
	/// Re-enables the ad button and restores its label for the ended effect when its tab is
	/// visible. It also resets the time scale and reported flags, which happens whatever tab is
	/// open.
	/// </summary>
	public void CompleteUpgrade(int index) {
		if(_category == SHOP_CATEGORY.RESOURCE) {
			if(index == UPGRADE_INDEX_GET_GOLD) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(0);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[0];
					_part._btnAds.interactable = true;
					_part._tbtnAds.text = BTDataManager.Instance.GetLocalizedString("showAds");
				}
			}
		}

		// Only the speed-up returns the time scale to 1; the power-up only needs the flags sent
		// again.
		if(index == UPGRADE_INDEX_SPEED_UP) {
			Time.timeScale = 1.0f;
			NotifyIngameHyogwa();
		} else if(index == UPGRADE_INDEX_POWER_UP) {
			NotifyIngameHyogwa();
		}

		if(_category == SHOP_CATEGORY.ITEM) {
			if(index == UPGRADE_INDEX_SPEED_UP) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(0);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[0];
					_part._btnAds.interactable = true;
					_part._tbtnAds.text = BTDataManager.Instance.GetLocalizedString("showAds");
				}
			} else if(index == UPGRADE_INDEX_POWER_UP) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(1);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[1];
					_part._btnAds.interactable = true;
					_part._tbtnAds.text = BTDataManager.Instance.GetLocalizedString("showAds");
				}
			}
		}
	}

	/// <summary>
	/// Writes the remaining time as hours, minutes and seconds onto the ad button of a running
	/// effect, using the same row and part positions as StartUpgrade.
	/// </summary>
	public void UpdateUpgrade(int index) {
		if(_category == SHOP_CATEGORY.RESOURCE) {
			if(index == UPGRADE_INDEX_GET_GOLD) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(0);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[0];
					double _remainTime = _upgradeC.GetRemainTime(index);
					_part._tbtnAds.text = BTFormatter.GetFormatedTimeHMS((int)_remainTime);
				}
			}
		} else if(_category == SHOP_CATEGORY.ITEM) {
			if(index == UPGRADE_INDEX_SPEED_UP) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(0);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[0];
					double _remainTime = _upgradeC.GetRemainTime(index);
					_part._tbtnAds.text = BTFormatter.GetFormatedTimeHMS((int)_remainTime);
				}
			} else if(index == UPGRADE_INDEX_POWER_UP) {
				TableViewCell _cell = m_mainTableV.GetCellAtRow(1);
				CellShop _shopCell = _cell as CellShop;
				if(_shopCell) {
					CellShopPart _part = _shopCell._parts[1];
					double _remainTime = _upgradeC.GetRemainTime(index);
					_part._tbtnAds.text = BTFormatter.GetFormatedTimeHMS((int)_remainTime);
				}
			}
		}
	}

	#region Ads
	/// <summary>
	/// Tries the Unity Ads "rewardedVideo" placement first, then AdMob through the game controller,
	/// and shows the NO_AD popup only when neither is ready.
	/// </summary>
	public void ShowRewardedAd_Speed2() {
		if(Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult_Speed2 };
			Advertisement.Show("rewardedVideo", options);
		} else {
			if(BTGameController.Instance.IsLoadedAdmob()) {
				BTGameController.Instance.ShowAdmob();
			} else {
				PopupManager.Instance.Show(POPUP.NO_AD, 0, 0);
			}
		}
	}

	/// <summary>
	/// Finished and Skipped do nothing, because StartShop has already granted the reward; only
	/// Failed shows the NO_AD popup.
	/// </summary>
	void HandleShowResult_Speed2(ShowResult result) {
		switch(result) {
		case ShowResult.Finished:
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			PopupManager.Instance.Show(POPUP.NO_AD, 0, 0);
			break;
		}
	}

	/// <summary>
	/// Same ad fallback order as ShowRewardedAd_Speed2, with its own result handler.
	/// </summary>
	public void ShowRewardedAd_PowerUp() {
		if(Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult_PowerUp };
			Advertisement.Show("rewardedVideo", options);
		} else {
			if(BTGameController.Instance.IsLoadedAdmob()) {
				BTGameController.Instance.ShowAdmob();
			} else {
				PopupManager.Instance.Show(POPUP.NO_AD, 0, 0);
			}
		}
	}

	/// <summary>
	/// Same handling as the speed-up handler: only a failed ad shows the popup.
	/// </summary>
	void HandleShowResult_PowerUp(ShowResult result) {
		switch(result) {
		case ShowResult.Finished:
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			PopupManager.Instance.Show(POPUP.NO_AD, 0, 0);
			break;
		}
	}

	/// <summary>
	/// Same ad fallback order, used for the gold ad entry 10.
	/// </summary>
	public void ShowRewardedAd_GetGold() {
		if(Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult_GetGold };
			Advertisement.Show("rewardedVideo", options);
		} else {
			if(BTGameController.Instance.IsLoadedAdmob()) {
				BTGameController.Instance.ShowAdmob();
			} else {
				PopupManager.Instance.Show(POPUP.NO_AD, 0, 0);
			}
		}
	}

	/// <summary>
	/// Same handling again: only a failed ad shows the NO_AD popup.
	/// </summary>
	void HandleShowResult_GetGold(ShowResult result) {
		switch(result) {
		case ShowResult.Finished:
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			PopupManager.Instance.Show(POPUP.NO_AD, 0, 0);
			break;
		}
	}
	#endregion
}
