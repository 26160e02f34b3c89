/*
 * Base class for an item collection. It owns items keyed by id and derives sorted deck and
 * inventory id lists from each item's _isOnDeck flag. It also runs a shop refresh ticket on a
 * BTUpgradeController timer whose index is (int)_ticketToken. Revolution consumes the registered
 * materials and a target item, adds medals and a converted item, then rebuilds both lists. Table
 * drawing, shop contents, buying, selling and item creation are virtual with empty bodies here,
 * and Init must run before any other call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;



// 지금까지 얻은 목록
// 0. 메인덱 정보


// 저장 대상
// 1. 보유 캐릭터 목록	item_ID-캐릭터 index-강화단계-장착여부[0/1]
// 2. 뽑기 유보 목록	뽑기 index-item_ID

// 상점
// 3. 상점 리스트		뽑기 index-숫자증가량
public class BTItem
{
	/// <summary>
	/// Unique key into the controller's _items, read through GetId.
	/// </summary>
	uint			_id;
	public int		_index;
	public int		_rank;
	/// <summary>
	/// Reinforcement level stored as BTSafeInt; ReinforceUp adds to it.
	/// </summary>
	public BTSafeInt		_reinforce;
	public bool		_isOnDeck;

	public BTItem(uint id, int index, int rank, int reinforce, bool isOnDeck)
	{
		_id = id;
		_index = index;
		_rank = rank;
		_reinforce = new BTSafeInt(reinforce);
		_isOnDeck = isOnDeck;
	}

	public uint GetId()
	{
		return _id;
	}

	public void ReinforceUp(int add)
	{
		_reinforce += add;
	}
}

public struct BTItemEffect
{
	public int	_index;		// 이팩트 종류
	public int	_value;		// 이팩트 값
	public int	_unitUpgrade;	// 아이템이 장착됐을 때, 혹은 UI에 이펙트 값을 보일 단위

	public BTItemEffect(int index, int value, int unitUpgrade)
	{
		_index = index;
		_value = value;
		_unitUpgrade = unitUpgrade;
	}
}

public class BTShopItem
{
	public int _index;
	public TYPE_SHOP_ITEM _type;

	public BTShopItem(int index, TYPE_SHOP_ITEM type)
	{
		_index = index;
		_type = type;
	}
}

public class BTItemController : MonoBehaviour
{
	/// <summary>
	/// All owned items by id; the list fields hold ids into this map and are rebuilt from it.
	/// </summary>
	protected Dictionary<uint, BTItem>	 	_items;

	protected List<uint>						_mainItemList;	// 덱에 장착한 목록
	protected List<uint>						_invenItemList;	// 가방에 넣어둔 목록
	protected List<BTShopItem>				_shopItemIndexList;

	protected BTRelicSystem						_relicSystem;

	/// <summary>
	/// Reused buffer that GetIdsFromIndex returns.
	/// </summary>
	protected List<uint>						_revolutionIdList;

	protected BTRevolutionData				_revolutionData;

	protected BTUpgradeController				_upgradeC;
	/// <summary>
	/// Token spent per shop refresh; its int value is also the index of the refresh timer.
	/// </summary>
	protected TOKEN						_ticketToken;

	/// <summary>
	/// When false, the inventory is sorted by compareUp (highest rank first); when true, by
	/// compareDown.
	/// </summary>
	bool _isInvenSortDown;

	public TopMenuItem			_topMenu;


	public virtual void Init()
	{
		_upgradeC = GetComponent<BTUpgradeController>();
		_upgradeC.Init(0.03f);

		_items = new Dictionary<uint, BTItem>();

		_mainItemList = new List<uint>();
		_invenItemList = new List<uint>();
		_shopItemIndexList = new List<BTShopItem>();

		_revolutionIdList = new List<uint>();

		_revolutionData = new BTRevolutionData();

		_relicSystem = new BTRelicSystem();
		_relicSystem.Init();

		_topMenu.Init();
	}

	public void ReloadItems()
	{
		ReloadMainList();
		ReloadInvenList();
	}

	protected void ResetShopItemList()
	{
		_shopItemIndexList.Clear();
		ShuffleRandomItems();
	}

	/// <summary>
	/// Higher rank comes first, with ties broken by higher reinforcement: ranks 3 and 1 put 3
	/// first, and equal ranks at +5 and +2 put +5 first. Both ids must be in _items.
	/// </summary>
	int compareUp(uint x, uint y)
	{
		BTItem xItem = _items[x];
		BTItem yItem = _items[y];

		int xValue = xItem._rank;
		int yValue = yItem._rank;
		if (xValue == yValue)
		{
			int xReinforce = xItem._reinforce.GetValue();
			int yReinforce = yItem._reinforce.GetValue();
			return yReinforce.CompareTo(xReinforce);
		}

		return yValue.CompareTo(xValue);
	}

	/// <summary>
	/// Mirror of compareUp: lowest rank first, then lowest reinforcement.
	/// </summary>
	int compareDown(uint x, uint y)
	{
		// 레어 등급 순 오름차순
		BTItem xItem = _items[x];
		BTItem yItem = _items[y];
		
		int xValue = xItem._rank;
		int yValue = yItem._rank;
		if (xValue == yValue)
		{
			int xReinforce = xItem._reinforce.GetValue();
			int yReinforce = yItem._reinforce.GetValue();

			return xReinforce.CompareTo(yReinforce);
		}
		
		return xValue.CompareTo(yValue);
	}

	/// <summary>
	/// The deck list is always ordered by compareUp, whatever direction the inventory uses.
	/// </summary>
	public void ReloadMainList()
	{
		_mainItemList.Clear();

		foreach(KeyValuePair<uint, BTItem> p in _items)
		{
			if(p.Value._isOnDeck)
			{
				_mainItemList.Add(p.Key);
			}
		}

		_mainItemList.Sort(compareUp);
	}

	public void ReloadInvenList()
	{
		_invenItemList.Clear();

		foreach(KeyValuePair<uint, BTItem> p in _items)
		{
			if(p.Value._isOnDeck==false)
			{
				_invenItemList.Add(p.Key);
			}
		}

		// 인벤토리는 필터링을 여기서 한다
		if (_isInvenSortDown == true)
		{
			_invenItemList.Sort(compareDown);
		}
		else
		{
			_invenItemList.Sort(compareUp);
		}
	}

	/// <summary>
	/// Returns a new list, so callers may change it without touching _items.
	/// </summary>
	public List<BTItem> GetAllItemList()
	{
		return new List<BTItem>(_items.Values);

	}

	// 현재 미니언이 가지고 있는지 체크
	public bool HasMinionIndex(int minionIndex)
	{
		foreach(KeyValuePair<uint, BTItem> p in _items)
		{
			if(p.Value._index==minionIndex)
			{
				return true;
			}
		}

		return false;
	}

	// 리베리스터 하나에 관하여 설명 아이템을 알아낸다
	public List<uint> GetIdsFromIndex(int index)
	{
		_revolutionIdList.Clear();

		foreach(KeyValuePair<uint, BTItem> p in _items)
		{
			if(p.Value._index==index)
			{
				_revolutionIdList.Add(p.Key);
			}
		}

		_revolutionIdList.Sort(compareByReinforce);

		return _revolutionIdList;
	}

	int compareByReinforce(uint x, uint y)
	{
		// 아이템을 읽어낸다
		BTItem xItem = _items[x];
		BTItem yItem = _items[y];
		
		int compareXValue = xItem._reinforce.GetValue();
		int compareYValue = yItem._reinforce.GetValue();

		return compareXValue.CompareTo(compareYValue);
	}

	/// <summary>
	/// With no ticket, diamonds pay instead: the cost is 100 times the remaining fraction of the
	/// hour rounded to tenths, with a floor of 20. For example, 1800 s left gives rate 5, step 5
	/// and cost 50, while 60 s left gives step 0 and the floor of 20.
	/// </summary>
	public void ClickRefreshToken()
	{
		if (BTLocalUser.Instance.IsFullToken(_ticketToken, 1) == false)
		{
			// 남은 시간에 비례해서 다이아 비용을 정함
			int costDia = 100;
			float remainTime = (float)_upgradeC.GetRemainTime((int)_ticketToken);
			float remainRate = remainTime / 3600f;
			remainRate *= 10f;
			int remainStep = Mathf.RoundToInt(remainRate);
			costDia = (int)(costDia * (remainStep * 0.1f));
			costDia = Mathf.Max(20, costDia);

			PopupManager.Instance.Show(POPUP.COMMON_DIAMOND, (uint)costDia, 0, ()=>
			{
				// The diamond balance is checked again when the popup is confirmed, and the
				// refresh runs before the diamonds are spent.
				if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, costDia) == false)
				{
					PopupManager.Instance.Show(POPUP.COMMON, 0, 0);
					return;
				}

				RefreshToken();
				BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(costDia));
				PopupManager.Instance.CloseLastPopup();

				Analytics.CustomEvent("UseDia", new Dictionary<string, object>
				{
					{ "num_dia", costDia },
					{ "timing", "refresh_shop_minion" },
				});
			});
			return;
		}

		// With a ticket, one is spent before the refresh, so RefreshToken sees the reduced count.
		BTLocalUser.Instance.SpendToken(_ticketToken, new BTDouble(1));
		RefreshToken();
	}

	/// <summary>
	/// When no ticket remains, any running timer is cleared and a full 3600-second timer starts;
	/// then the shop is reshuffled, redrawn and saved.
	/// </summary>
	public void RefreshToken()
	{
		if (BTLocalUser.Instance.IsFullToken(_ticketToken, 1) == false)
		{
			if (_upgradeC.IsExist((int)_ticketToken))
			{
				_upgradeC.ForceClear((int)_ticketToken);
			}
			_upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, 3600, false);
		}

		ResetShopItemList();
		ReloadShopTableV();
		BTLocalUser.Instance.SaveMB();
	}

	/// <summary>
	/// Refreshes whatever the ad result is; a failed ad only adds a popup.
	/// </summary>
	void HandleShowResult_RefreshShop(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			PopupManager.Instance.Show(POPUP.NO_AD, 0, 0);
			break;
		}

		RefreshToken();
	}

	public void ClickGotoInven()
	{
		ReloadInvenList();
		ReloadInvenTableV();
	}

	public void ClickGotoMain()
	{
		ReloadMainList();
		ReloadMainTableV();
	}

	public void ClickGotoSub()
	{
		ReloadShopTableV();
	}

	/// <summary>
	/// Returns true when the id is not yet used in _items.
	/// </summary>
	public bool CheckNewID(uint newID)
	{
		if (_items.ContainsKey(newID))
		{
			return false;
		}

		return true;
	}

	public void ClickChangeSortUpDown()
	{
		_isInvenSortDown = !_isInvenSortDown;

		ReloadInvenList();
		ReloadInvenTableV();

		_topMenu.SortUpDown(_isInvenSortDown);
	}

	// 재료 등록 루틴

	public void ClearMaterial()
	{
		_revolutionData.Clear();
	}

	public void AddRevMaterial(int index, uint id)
	{
		_revolutionData.AddRevMaterial(index, id);
	}
	public void ChangeRevMaterial(int index, uint id)
	{
		_revolutionData.ChangeRevMaterial(index, id);
	}

	public void AddMedals(TOKEN token, BTDouble medal)
	{
		_revolutionData.AddMedals(token, medal);
	}

	public virtual void ResetRevolution(uint id)
	{
	}

	public virtual void CalcRevMedals()
	{
	}

	public uint GetRevolutionTargetId()
	{
		return (_revolutionData._targetId);
	}

	public uint GetRevMaterialIdFromIndex(int index)
	{
		return _revolutionData.GetRevMaterialIdFromIndex(index);
	}

	public BTRevolutionData GetRevolutionData()
	{
		return _revolutionData;
	}

	/// <summary>
	/// The target id must exist, because its index is read before the item is removed. Materials
	/// and the target are removed, medals from GetTotalMedals(1) are added, and the converted item
	/// is added using the RevIndex entry.
	/// </summary>
	public void Revolution()
	{
		BTItem evolutionOrigin = GetData(_revolutionData._targetId);
		int converterIndex = evolutionOrigin._index;
		BT_DB.RevParam csv = BTDataManager.Instance.GetRevolutionMinionInfo(converterIndex);

		// 해당 리베리스터에 등록된 재료 id 목록을 가져 온다
		Dictionary<int, uint> materials = _revolutionData.GetMaterials();

		// 투입된 재료 아이디를 목록에서 제거 한다
		foreach (KeyValuePair<int, uint> p in materials)
		{
			uint materialId = p.Value;
			RemoveItem(materialId);
		}

		// 원본 아이템을 지운다
		RemoveItem(_revolutionData._targetId);

		// 메달 추가 획득
		BTDouble multipleMedal = _revolutionData.GetTotalMedals(1);

		BTLocalUser.Instance.AddToken(TOKEN.MEDAL, multipleMedal);

		// 개선된 미니언을 얻는다
		int convertIndex = csv.RevIndex;
		AddNewItem(convertIndex);

		// The achievement counter counts only for the minion ticket.
		if (_ticketToken == TOKEN.MINION_TICKET)
		{
			// 개조 횟수 증가
			int archNumber = BTLocalUser.Instance.GetArchievement_totalRev();
			archNumber++;
			BTLocalUser.Instance.SetArchievement_totalRev(archNumber);
			BTPlayGameManager.Instance.SendArch_Rev(archNumber);
		}

		// ITEM SYSTEM 추가 내용: 개조가 진행되면 유물을 재계산 한다
		BTGameController.Instance.m_relicC.CalcAllEffects();

		ReloadMainList();
		ReloadMainTableV();
		ReloadInvenList();
		ReloadInvenTableV();
	}

	/// <summary>
	/// Detector key 1000 + index gets -1 on finish. One ticket is added, and the 3600-second timer
	/// restarts only while IsFullToken(_ticketToken, 1) reports false, the same test RefreshToken
	/// uses.
	/// </summary>
	public void CompleteMethod( int index )
	{
		BTValueChangeDetector.Instance.Detect_Value_Int(1000+index, -1);
		BTLocalUser.Instance.AddToken(_ticketToken, "1");

		if (BTLocalUser.Instance.IsFullToken(_ticketToken,1)==false)
		{
			_upgradeC.StartUpgradeWithRemainTime((int)_ticketToken, 3600, false);
		}
	}

	/// <summary>
	/// Reports the whole seconds left under key 1000 + index.
	/// </summary>
	public void UpdateMethod( int index )
	{
		int time = (int)_upgradeC.GetRemainTime(index);
		
		// 디텍터에 바뀌었습니다 알려줌
		BTValueChangeDetector.Instance.Detect_Value_Int(1000+index, time);
	}

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public BTItem GetData(uint itemId)
	{
		if ( _items.ContainsKey(itemId) == true )
		{
			return _items[itemId];
		}

		return null;
	}

	/// <summary>
	/// An unknown id is ignored; for the minion ticket, the deck and inventory counts are notified
	/// either way.
	/// </summary>
	protected void RemoveItem(uint itemId)
	{
		if ( _items.ContainsKey(itemId) == true )
		{
			_items.Remove(itemId);
		}

		if( _ticketToken == TOKEN.MINION_TICKET)
		{
			BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.DECK_MINION);
			BTLocalUser.Instance.NotifySubTokenChanged(SUB_TOKEN.INVEN_MINION);
		}
	}

	public virtual void ReloadMainTableV()
	{
	}

	protected virtual void ReloadShopTableV()
	{
	}

	public virtual void ReloadInvenTableV()
	{
	}

	public double GetShopEndTime()
	{
		return _upgradeC.GetEndTime((int)_ticketToken);
	}

	public List<BTShopItem> GetShopList()
	{
		return _shopItemIndexList;
	}

	protected virtual void PrepareMoveToInven(BTItem item)
	{
	}

	public void ShowDetail(uint itemID)
	{
		ShowDetailItem(itemID, 0);
	}

	public virtual void SellItem(uint itemId)
	{
		Debug.Log("SellItem id:"+itemId);
	}

	protected virtual void BuyItem(int row)
	{
	}

	protected virtual void ShuffleRandomItems()
	{
	}

	protected virtual void AddNewItem(int itemShopIndex)
	{
	}

	protected virtual void ShowDetailItem(uint itemID, int index)
	{

	}

	protected virtual void OnUseItem(uint itemId)
	{
	}

	//스크롤 뷰 대신 쓸 함수 목록
	public void TableViewCellVisibilityChanged(int row, bool isVisible)
	{
		Debug.Log(string.Format("Row {0} visibility changed to {1}", row, isVisible));
	}
}
