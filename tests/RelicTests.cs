using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Relics and the relic treasure boxes, run the way the host runs the game: the relic shop sells for the
// relic's material, the detail popup upgrades, equips, evolves and sells, a locked gear slot and more inventory are
// bought for diamonds; the shop's treasure boxes draw a relic for honor.
[Collection("Engine")]
public class RelicTests
{
	static BTRelicController RelicC { get { return BTGameController.Instance.m_relicC; } }

	static BTRelicData[] Relics(int index)
	{
		return RelicC.GetAllItemList().Cast<BTRelicData>().Where(r => r._index == index).ToArray();
	}

	static BTGearRelic Gear(int gear) { return BTLocalUser.Instance._gearRelics[gear]; }

	static string Message() { return PopupManager.Instance.GetLastPopup().GetComponent<PopupCommon>()._desc.text; }

	// A registered player on the relic tab, its tutorial read, with the dungeon materials of a longer game.
	static void OpenRelicTab(HostSession session, string name)
	{
		session.Register(name);
		for (TOKEN t = TOKEN.MATERIAL_0; t <= TOKEN.MATERIAL_4; t++) BTLocalUser.Instance.AddToken(t, new BTDouble(1000));
		session.Run("click TabStart.toggleRelic", "wait 0.1");
		HostSession.ReadTutorial();
		HostSession.ConfirmRewards();
	}

	// The shop's offers as a refresh could draw them, bought one after the other from the first cell.
	static void Buy(HostSession session, params int[] indices)
	{
		RelicC.GetShopList().Clear();
		foreach (int i in indices) RelicC.GetShopList().Add(new BTShopItem(i, TYPE_SHOP_ITEM.NORMAL));
		session.Run("click TopMenuRelic._btnBuyMain", "wait 0.1");
		foreach (int i in indices) session.Run("click CellRelic#1._btnBuyRelic");
		session.Run("click TopMenuRelic._btnExitShop", "wait 0.1");
	}

	// The frame of a relic shown under `holder` (an inventory part, a gear slot), tapped: its detail popup.
	static void Tap(Component holder)
	{
		holder.GetComponentInChildren<FrameRelic>()._imgRelic.GetComponent<Button>().onClick.Invoke();
		HostSession.Frame();
	}

	static void TapInInventory(HostSession session, int index)
	{
		session.Run("click TopMenuRelic._btnInvenMain", "wait 0.1");
		Tap(Object.FindObjectsOfType<CellPartRelicInven>().Single(p => p._item != null && p._item._index == index && p._btnMain.gameObject.activeSelf));
	}

	[Fact]
	public void ARelicIsBoughtUpgradedEquippedEvolvedAndSold()
	{
		using (var session = new HostSession())
		{
			OpenRelicTab(session, "Collector");
			// The old sword (relic 0, quest gold, sword slot) and the old gloves (relic 1, its evolution's material)
			// for 10 of their materials each.
			long m0 = HostSession.Tokens(TOKEN.MATERIAL_0), m1 = HostSession.Tokens(TOKEN.MATERIAL_1);
			Buy(session, 0, 1);
			Assert.Equal(m0 - 10, HostSession.Tokens(TOKEN.MATERIAL_0));
			Assert.Equal(m1 - 10, HostSession.Tokens(TOKEN.MATERIAL_1));
			BTRelicData sword = Relics(0).Single();
			Assert.False(RelicC.IsOnDeck(sword.GetId()));

			// Its detail: upgraded once (10 more) and equipped in the sword slot; its effect counts.
			TapInInventory(session, 0);
			session.Run("click PanelRelicDetail._btnUpgrade", "wait 0.1");
			Assert.Equal(1, sword._reinforce.GetValue());
			Assert.Equal(m0 - 20, HostSession.Tokens(TOKEN.MATERIAL_0));
			session.Run("click PanelRelicDetail._btnEquip", "wait 0.1");
			Assert.False(PopupManager.Instance.IsPopup());
			Assert.Equal(STATUS_GEAR.EQUIPED, Gear(0)._statusGear);
			Assert.Equal(sword.GetId(), Gear(0)._idRelic);
			Assert.Equal(6, RelicC.GetQuestGoldIncreaseEffect());
			session.Run("click TopMenuRelic._btnExitInven", "wait 0.1");
			Assert.Contains("_uiEquipGears[0]: " + HostSession.Text("re0") + ": 6%", session.Run("screen"));

			// From the slot: the evolution takes the gloves, gives the materials spent on both back and puts the
			// fine sword (relic 10) in the slot.
			Tap(RelicC._uiEquipGears[0]);
			session.Run("click PopupRelicDetail._toggleRevolution", "click PanelRelicRev._btnRev", "wait 0.1",
				"click PopupRelicRev._btnRevolution", "wait 0.1");
			Assert.Empty(Relics(0));
			Assert.Empty(Relics(1));
			BTRelicData fine = Relics(10).Single();
			Assert.Equal(fine.GetId(), Gear(0)._idRelic);
			Assert.Equal(m0, HostSession.Tokens(TOKEN.MATERIAL_0));
			Assert.Equal(m1, HostSession.Tokens(TOKEN.MATERIAL_1));
			Assert.Equal(HostSession.Text("r10"), PopupManager.Instance.FindShowedPopup(POPUP.FX_REV_RELIC).GetComponent<PopupFxRevRelic>()._tDesc.text);
			session.Run("key escape", "wait 0.1");

			// Its detail closed: the game saves; a new start has it in the slot.
			Tap(RelicC._uiEquipGears[0]);
			session.Run("click PanelCloseForRelicDetail._btnExit", "wait 0.1");
			session.Restart();
			Assert.Equal(Relics(10).Single().GetId(), Gear(0)._idRelic);

			// Sold from the slot: the slot opens and its purchase price (90) comes back.
			session.Run("click TabStart.toggleRelic", "wait 0.1");
			Tap(RelicC._uiEquipGears[0]);
			m0 = HostSession.Tokens(TOKEN.MATERIAL_0);
			session.Run("click PanelRelicDetail._btnSell", "wait 0.1", "click PopupSellRelic._btnSell", "wait 0.1");
			Assert.Empty(Relics(10));
			Assert.Equal(STATUS_GEAR.OPEN, Gear(0)._statusGear);
			Assert.Equal(m0 + 90, HostSession.Tokens(TOKEN.MATERIAL_0));
			Assert.False(PopupManager.Instance.IsPopup());
		}
	}

	[Fact]
	public void ALockedSlotAndAFullInventoryRefuseUntilBoughtForDiamonds()
	{
		using (var session = new HostSession())
		{
			OpenRelicTab(session, "Hoarder");
			BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(1000));

			// The old gloves belong in the gloves slot (1), locked at the start: equipping is refused.
			Buy(session, 1);
			TapInInventory(session, 1);
			session.Run("click PanelRelicDetail._btnEquip", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup" + (int)PopupCommon.DESC.LOCK_RELIC_SLOT), Message());
			Assert.Equal(STATUS_GEAR.LOCKED, Gear(1)._statusGear);
			session.Run("key escape", "key escape", "wait 0.1", "click TopMenuRelic._btnExitInven", "wait 0.1");

			// The locked slot sells itself: 100 diamonds with four slots open; then the gloves go in.
			long diamonds = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run("click EquipGearUI#2", "wait 0.1", "click PopupRelicSlotBuy._btnBuy", "wait 0.1");
			Assert.Equal(STATUS_GEAR.OPEN, Gear(1)._statusGear);
			Assert.Equal(diamonds - 100, HostSession.Tokens(TOKEN.DIAMOND));
			TapInInventory(session, 1);
			session.Run("click PanelRelicDetail._btnEquip", "wait 0.1");
			Assert.Equal(STATUS_GEAR.EQUIPED, Gear(1)._statusGear);

			// A full inventory refuses a purchase; four more places for 50 diamonds let it in.
			int room = BTLocalUser.Instance.GetSize(SUB_TOKEN.INVEN_RELIC) - RelicC.GetCountOnInven();
			Buy(session, Enumerable.Repeat(2, room).ToArray());
			Assert.True(RelicC.IsFullInven());
			RelicC.GetShopList().Add(new BTShopItem(3, TYPE_SHOP_ITEM.NORMAL));
			session.Run("click TopMenuRelic._btnBuyMain", "wait 0.1", "click CellRelic#1._btnBuyRelic", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup" + (int)PopupCommon.DESC.FULL_INVEN_RELIC), Message());
			Assert.Empty(Relics(3));
			diamonds = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run("key escape", "click TopMenuRelic._btnInvenShop", "wait 0.1", "click SlotBuy_relicInven#1", "wait 0.1",
				"click PopupSlotBuy._btnBuy", "wait 0.1");
			Assert.Equal(diamonds - 50, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.False(RelicC.IsFullInven());
			session.Run("click TopMenuRelic._btnExitInven", "click TopMenuRelic._btnBuyMain", "wait 0.1", "click CellRelic#1._btnBuyRelic");
			Assert.Single(Relics(3));

			// Without its material a relic's buy button is greyed out and does nothing.
			BTLocalUser.Instance.SpendToken(TOKEN.MATERIAL_4, BTLocalUser.Instance.GetToken(TOKEN.MATERIAL_4));
			RelicC.GetShopList().Add(new BTShopItem(4, TYPE_SHOP_ITEM.NORMAL));
			session.Run("click TopMenuRelic._btnExitShop", "click TopMenuRelic._btnBuyMain", "wait 0.1");
			Assert.False(Object.FindObjectOfType<CellRelic>()._btnBuy.interactable);
			session.Run("click CellRelic#1._btnBuyRelic", "wait 0.1");
			Assert.Empty(Relics(4));
		}
	}

	[Fact]
	public void ATreasureBoxDrawsARelicOfItsRanksForHonor()
	{
		using (var session = new HostSession())
		{
			session.Register("Gambler");
			BTLocalUser.Instance.AddToken(TOKEN.HONOR, new BTDouble(1000));
			session.Run("click TabStart.toggleShop", "wait 0.1");
			HostSession.ReadTutorial();
			HostSession.ConfirmRewards();
			session.Run("click BTShopController._toggleRandomBox", "wait 0.1");

			// The basic box (shop item 30): 100 honor after the confirm popup, a relic of rank 0 or 1 in the inventory,
			// named by the effect popup.
			long honor = HostSession.Tokens(TOKEN.HONOR);
			session.Run("click CellShopPart#1._btnHonor", "wait 0.1", "click PopupRandomBoxPurchase._btnBuy", "wait 0.1");
			BTRelicData drawn = RelicC.GetAllItemList().Cast<BTRelicData>().Single();
			Assert.InRange(drawn._rank, 0, 1);
			Assert.Equal(honor - 100, HostSession.Tokens(TOKEN.HONOR));
			Assert.Equal(HostSession.Text("r" + drawn._index), PopupManager.Instance.FindShowedPopup(POPUP.FX_RANDOM_BOX).GetComponent<PopupFxRandomBox>()._tDesc.text);
			Assert.Equal(1, BTLocalUser.Instance.GetNumBuyShopItem(30));
			session.Run("key escape", "wait 0.1");

			// The legend box (34, 5000 honor) is refused without the honor (popup 61); a full inventory refuses any box
			// (popup 5).
			session.Run("click CellShopPart#5._btnHonor", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup61"), Message());
			session.Run("key escape", "wait 0.1");
			while (!RelicC.IsFullInven()) RelicC.AppendRelic(0);
			session.Run("click CellShopPart#1._btnHonor", "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup5"), Message());
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.RANDOM_BOX_PURCHASE));
		}
	}
}
