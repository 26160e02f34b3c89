using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The minion deck, run the way the host runs the game: the minion tab's cells level a minion for gold, the
// shop sells minions for medals (or diamonds), the detail popup reinforces for medals and gives them back, moves a
// minion between deck and barracks, evolves it with its materials and sells it; closing the popup saves.
[Collection("Engine")]
public class MinionDeckTests
{
	static BTDeckController DeckC { get { return BTGameController.Instance.m_myDeckC; } }

	static BTMinionData[] Minions(int index)
	{
		return DeckC.GetAllItemList().Cast<BTMinionData>().Where(m => m._index == index).ToArray();
	}

	// The shop's offers as the next refresh could draw them: minion indices, `dia` for the diamond offer.
	static void Offer(bool dia, params int[] indices)
	{
		DeckC.GetShopList().Clear();
		foreach (int i in indices) DeckC.GetShopList().Add(new BTShopItem(i, dia ? TYPE_SHOP_ITEM.SPEND_DIA : TYPE_SHOP_ITEM.NORMAL));
	}

	// The deck's cell of the minion, pressed and let go at once, as a tap on its level-up button.
	static void TapLevelUp(int index)
	{
		CellMinion cell = UnityEngine.Object.FindObjectsOfType<CellMinion>().Single(c => c._minionData != null && c._minionData._index == index);
		var touch = new PointerEventData(EventSystem.current);
		cell._btnContinueLevUp.OnPointerDown(touch);
		HostSession.Frame();
		cell._btnContinueLevUp.OnPointerUp(touch);
	}

	// The detail popup of the deck's minion, opened from its cell.
	static void Detail(HostSession session, int index)
	{
		UnityEngine.Object.FindObjectsOfType<CellMinion>().Single(c => c._minionData != null && c._minionData._index == index)._btnLeft.onClick.Invoke();
		session.Run("wait 0.1");
	}

	// A registered player on the minion tab, its tutorial read, with the medals and gold of a longer game.
	static void OpenMinionTab(HostSession session, string name)
	{
		session.Register(name);
		BTLocalUser.Instance.AddToken(TOKEN.MEDAL, new BTDouble(100000));
		BTLocalUser.Instance.AddToken(TOKEN.GOLD, new BTDouble(100000));
		session.Run("click TabStart.toggleMinion", "wait 0.1");
		HostSession.ReadTutorial();
		HostSession.ConfirmRewards();
	}

	[Fact]
	public void MinionsAreBoughtLevelledEvolvedReinforcedMovedAndSold()
	{
		using (var session = new HostSession())
		{
			OpenMinionTab(session, "Breeder");
			// The starting deck: five minions, the zombie (7) among them; the barracks empty.
			Assert.Equal(5, DeckC.GetCountOnDeck());
			Assert.Equal(0, DeckC.GetCountOnInven());

			// A tap on the zombie's level-up button: level 1 for the rank's gold cost.
			long gold = HostSession.Tokens(TOKEN.GOLD);
			TapLevelUp(7);
			Assert.Equal(1, Minions(7)[0]._level);
			Assert.Equal(gold - BTDataManager.Instance.GetCostLevupMinion(0, 0).GetLongForSecure(), HostSession.Tokens(TOKEN.GOLD));
			Assert.Contains("CellMinion: " + HostSession.Text("m7") + " Lv.1 |", session.Run("screen"));

			// The shop offers the zombie's materials (3 and 11); each costs the rank's medals and, the deck being
			// full, goes to the barracks.
			long medals = HostSession.Tokens(TOKEN.MEDAL);
			Offer(false, 3, 11);
			session.Run("click TopMenuMinion._btnBuyMain", "wait 0.1", "click CellMinion#1._btnBuy", "click CellMinion#1._btnBuy");
			Assert.Equal(medals - 2 * Defs.COST_MINION[0], HostSession.Tokens(TOKEN.MEDAL));
			Assert.False(Minions(3)[0]._isOnDeck);
			Assert.False(Minions(11)[0]._isOnDeck);
			Assert.Empty(DeckC.GetShopList());

			// The zombie's detail: its evolution takes both materials and makes a wraith (15) in its place.
			session.Run("click TopMenuMinion._btnExitShop", "wait 0.1");
			Detail(session, 7);
			session.Run("click PanelMinionRev._btnRev", "wait 0.1", "click PopupMinionRev._btnRevolution", "wait 0.1");
			Assert.Empty(Minions(7));
			Assert.Empty(Minions(3));
			Assert.Empty(Minions(11));
			BTMinionData wraith = Minions(15).Single();
			Assert.True(wraith._isOnDeck);
			Assert.Equal(HostSession.Text("m15"), PopupManager.Instance.FindShowedPopup(POPUP.FX_REV_MINION).GetComponent<PopupFxRevMinion>()._tDesc.text);
			Assert.Equal(1, BTLocalUser.Instance.GetArchievement_totalRev());
			session.Run("key escape", "wait 0.1");

			// The wraith reinforced by 10 for medals; closing the popup saves.
			Detail(session, 15);
			medals = HostSession.Tokens(TOKEN.MEDAL);
			session.Run("click PanelMinionDetail._btnShowInforce", "click PanelMinionDetail._btnInforce10", "wait 0.1");
			HostSession.ReadTutorial();
			Assert.Equal(10, wraith._reinforce.GetValue());
			Assert.Equal(medals - BTDataManager.Instance.GetCostReinforce_from_to(0, 10).GetLongForSecure(), HostSession.Tokens(TOKEN.MEDAL));
			Assert.Equal(10, BTLocalUser.Instance.GetArchievement_totalReinforce());
			session.Run("click PanelCloseForMinionDetail._btnExit", "wait 0.1");
			Assert.False(PopupManager.Instance.IsPopup());
			session.Restart();
			wraith = Minions(15).Single();
			Assert.Equal(10, wraith._reinforce.GetValue());
			Assert.Empty(Minions(7));

			// The medals withdrawn for 100 diamonds; then to the barracks, where it forgets its level.
			session.Run("click TabStart.toggleMinion", "wait 0.1");
			TapLevelUp(15);
			Assert.Equal(1, wraith._level);
			Detail(session, 15);
			medals = HostSession.Tokens(TOKEN.MEDAL);
			long diamonds = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run("click PanelMinionDetail._btnWithDrawMedal", "wait 0.1", "click PopupWithdrawMinion._btnSell", "wait 0.1");
			Assert.Equal(0, wraith._reinforce.GetValue());
			Assert.Equal(medals + BTDataManager.Instance.GetCostReinforce_from_to(0, 10).GetLongForSecure(), HostSession.Tokens(TOKEN.MEDAL));
			Assert.Equal(diamonds - 100, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("click PanelMinionDetail._btnMove", "wait 0.1");
			Assert.False(wraith._isOnDeck);
			Assert.Equal(0, wraith._level);
			Assert.Equal(4, DeckC.GetCountOnDeck());

			// Sold from the barracks (its frame opens the detail): the rank's price comes back.
			medals = HostSession.Tokens(TOKEN.MEDAL);
			session.Run("click TopMenuMinion._btnInvenMain", "wait 0.1");
			CellPartMinionInven part = UnityEngine.Object.FindObjectsOfType<CellPartMinionInven>().Single(p => p._item != null && p._item._index == 15);
			part.GetComponentInChildren<FrameMinion>()._btn.onClick.Invoke();
			session.Run("wait 0.1", "click PanelMinionDetail._btnSell", "wait 0.1", "click PopupSellMinion._btnSell", "wait 0.1");
			Assert.Empty(Minions(15));
			Assert.Equal(medals + Defs.COST_MINION[wraith._rank], HostSession.Tokens(TOKEN.MEDAL));
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.MINION_DETAIL));
		}
	}

	[Fact]
	public void TheShopSellsForDiamondsTooRefreshesAndRefusesWithoutMedalsOrRoomUntilASlotIsBought()
	{
		using (var session = new HostSession())
		{
			OpenMinionTab(session, "Trader");
			session.Run("click TopMenuMinion._btnBuyMain", "wait 0.1");

			// The refresh without a ticket costs diamonds by the refill time left (100 for a whole hour) and draws
			// five new offers.
			long diamonds = HostSession.Tokens(TOKEN.DIAMOND);
			Offer(false, 3);
			session.Run("click TopMenuMinion._btnRefreshShop", "wait 0.1");
			Assert.Equal("100", UnityEngine.Object.FindObjectOfType<PopupCommonDia>()._tCost.text);
			session.Run("click PopupCommonDia._btnConfirm", "wait 0.1");
			Assert.Equal(diamonds - 100, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.True(DeckC.GetShopList().Count >= 5);

			// The diamond offer: 5000 diamonds after the confirm popup.
			BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(5000));
			diamonds = HostSession.Tokens(TOKEN.DIAMOND);
			Offer(true, 40);
			session.Run("click TopMenuMinion._btnExitShop", "click TopMenuMinion._btnBuyMain", "wait 0.1");
			session.Run("click CellMinion#1._btnBuyDia", "wait 0.1", "click PopupCommonDia._btnConfirm", "wait 0.1");
			Assert.Single(Minions(40));
			Assert.Equal(diamonds - Defs.COST_MINION_DIA, HostSession.Tokens(TOKEN.DIAMOND));

			// The purchase is saved at once: it is there after a restart.
			session.Restart();
			Assert.Single(Minions(40));

			// Too few medals: popup 1, nothing bought.
			Offer(false, 3);
			session.Run("click TabStart.toggleMinion", "wait 0.1", "click TopMenuMinion._btnBuyMain", "wait 0.1");
			BTLocalUser.Instance.SpendToken(TOKEN.MEDAL, BTLocalUser.Instance.GetToken(TOKEN.MEDAL));
			session.Run("click CellMinion#1._btnBuy", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup1"), PopupManager.Instance.GetLastPopup().GetComponent<PopupCommon>()._desc.text);
			Assert.Empty(Minions(3));
			session.Run("key escape", "wait 0.1");

			// Deck and barracks full: popup 4.
			BTLocalUser.Instance.AddToken(TOKEN.MEDAL, new BTDouble(100000));
			int room = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION) - DeckC.GetCountOnInven();
			for (int i = 0; i < room; i++)
			{
				Offer(false, 3);
				session.Run("click TopMenuMinion._btnExitShop", "click TopMenuMinion._btnBuyMain", "wait 0.1", "click CellMinion#1._btnBuy");
			}
			Assert.Equal(room, Minions(3).Length);
			Offer(false, 11);
			session.Run("click TopMenuMinion._btnExitShop", "click TopMenuMinion._btnBuyMain", "wait 0.1", "click CellMinion#1._btnBuy", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup4"), PopupManager.Instance.GetLastPopup().GetComponent<PopupCommon>()._desc.text);
			Assert.Empty(Minions(11));
			session.Run("key escape", "wait 0.1");

			// Five more barracks places for 50 diamonds (the barracks view's slot button); then the purchase goes in.
			diamonds = HostSession.Tokens(TOKEN.DIAMOND);
			int size = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION);
			session.Run("click TopMenuMinion._btnInvenShop", "wait 0.1", "click SlotBuyF#1", "wait 0.1", "click PopupSlotBuy._btnBuy", "wait 0.1");
			Assert.Equal(size + 5, BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_MINION));
			Assert.Equal(diamonds - 50, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("click TopMenuMinion._btnExitInven", "click TopMenuMinion._btnBuyMain", "wait 0.1", "click CellMinion#1._btnBuy");
			Assert.Single(Minions(11));

			// The ticket that the refresh started to refill is due an hour later; a start 60 s after that has it.
			session.RestartAfter(3660);
			Assert.Equal(1, HostSession.Tokens(TOKEN.MINION_TICKET));
		}
	}
}
