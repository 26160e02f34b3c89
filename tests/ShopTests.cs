using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The shop, its real-money offers and its ad offers and the offerwall, the way a player uses them:
// the shop tab, a category toggle, an offer's button, the confirm popup.
[Collection("Engine")]
public class ShopTests
{
	// The offer shown in the shop's table for the shop index.
	static CellShopPart Offer(int shopIndex)
	{
		return UnityEngine.Object.FindObjectsOfType<CellShopPart>().First(p => p._shopData != null && p._shopData._index == shopIndex);
	}

	// A touch on a button: only a shown, enabled one takes it.
	static void Press(Button button)
	{
		Assert.True(button.gameObject.activeInHierarchy && button.interactable, button.name);
		button.onClick.Invoke();
	}

	static T Top<T>() where T : Component { return PopupManager.Instance.GetLastPopup().GetComponent<T>(); }

	static string TopCommonText() { return Top<PopupCommon>()._desc.text; }

	[Fact]
	public void DiamondOffersAreConfirmedThenPaidForAndTheirBoostAndRisingPriceOutliveARestart()
	{
		using (var session = new HostSession())
		{
			BTShopController shop = BTGameController.Instance.m_shopC;
			session.Run("click TabStart.toggleShop", "wait 1");
			long dia = HostSession.Tokens(TOKEN.DIAMOND);
			Assert.True(dia < 1000);

			// 12 hours at double speed for 1000 diamonds: short of them, the refusal and no confirm popup.
			Press(Offer(1)._btnDia);
			Assert.Equal(HostSession.Text("uiPopup0"), TopCommonText());
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.ITEM_PURCHASE));
			session.Run("key escape", "wait 0.5");

			// With enough (a cheat's), the confirm popup shows the offer and nothing is paid until it is confirmed.
			BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(2000));
			dia += 2000;
			Press(Offer(1)._btnDia);
			PopupItemPurchase confirm = Top<PopupItemPurchase>();
			Assert.Equal(HostSession.Text("shop1"), confirm._tItemName.text);
			Assert.Equal("1000", confirm._tItemCost.text);
			Assert.Equal(dia, HostSession.Tokens(TOKEN.DIAMOND));
			Press(confirm._btnBuy);
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.ITEM_PURCHASE));
			Assert.Equal(dia - 1000, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.True(shop.IsSpeed2State());
			Assert.Equal(2f, Time.timeScale);
			Assert.InRange(shop.GetUpgradeRemainTime(BTShopController.UPGRADE_INDEX_SPEED_UP), 43190, 43200);
			// The speed ad offer waits while the boost runs.
			Assert.False(Offer(0)._btnAds.interactable);

			// The dungeon ticket buff: each purchase gives a ticket and costs 100 more than the one before.
			session.Run("click BTShopController._toggleBuff", "wait 0.1");
			long tickets = HostSession.Tokens(TOKEN.DUNGEON_TICKET);
			foreach (int cost in new[] { 300, 400 })
			{
				Assert.Equal(cost.ToString(), Offer(7)._tbtnCostDiaDesc.text);
				Press(Offer(7)._btnDiaDesc);
				Assert.Equal(cost.ToString(), Top<PopupItemPurchase>()._tItemCost.text);
				Press(Top<PopupItemPurchase>()._btnBuy);
			}
			Assert.Equal(dia - 1700, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.Equal(tickets + 2, HostSession.Tokens(TOKEN.DUNGEON_TICKET));
			Assert.Equal(HostSession.Text("shop7") + " <color=#851111FF>+2</color>", Offer(7)._tName.text);
			Assert.Equal("500", Offer(7)._tbtnCostDiaDesc.text);

			// A new start: the boost runs on with its saved end, the diamonds and the purchase count are kept.
			session.Restart();
			shop = BTGameController.Instance.m_shopC;
			Assert.True(shop.IsSpeed2State());
			Assert.Equal(2f, Time.timeScale);
			Assert.InRange(shop.GetUpgradeRemainTime(BTShopController.UPGRADE_INDEX_SPEED_UP), 43150, 43200);
			Assert.Equal(dia - 1700, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("click TabStart.toggleShop", "wait 0.1", "click BTShopController._toggleBuff", "wait 0.1");
			Assert.Equal("500", Offer(7)._tbtnCostDiaDesc.text);
		}
	}

	[Fact]
	public void WithNoAdReadyTheAdBoxAndTheAdOffersShowTheNoticeAndStillGrantAndTheOfferwallCreditsNothing()
	{
		using (var session = new HostSession())
		{
			// The map's ad box (none in the first 110 s): tapped, it offers an ad for diamonds; with no ad network
			// ready, the notice, and the game pays its 20 diamonds anyway.
			session.Run("wait 110");
			BTBox box = null;
			for (int floor = 0; floor < 40 && (box == null || box._type != BoxController.BoxType.ADS); floor++)
			{
				BTGameController.Instance.Test_SkipStage(1);
				session.Run("wait 3");
				box = UnityEngine.Object.FindObjectOfType<BTBox>();
			}
			Assert.Equal(BoxController.BoxType.ADS, box._type);
			long dia = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run(session.BoxTap(), "wait 0.1");
			Assert.Equal(HostSession.Text("uiPopup" + (int)POPUP_COMMON.AD_SHOW_NOW), TopCommonText());
			Press(Top<PopupCommon>()._btnConfirm);
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.NO_AD));
			session.Run("wait 1.2");
			Assert.Equal(dia + 20, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("key escape", "wait 0.5");

			BTShopController shop = BTGameController.Instance.m_shopC;
			session.Run("click TabStart.toggleShop", "wait 1");

			// No ad network has an ad: the notice, and the game grants the 20 minutes at double speed anyway.
			Press(Offer(0)._btnAds);
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.NO_AD));
			Assert.True(shop.IsSpeed2State());
			Assert.Equal(2f, Time.timeScale);
			Assert.InRange(shop.GetUpgradeRemainTime(BTShopController.UPGRADE_INDEX_SPEED_UP), 1190, 1200);
			Assert.False(Offer(0)._btnAds.interactable);
			session.Run("key escape", "wait 0.5");
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.NO_AD));

			// The gold ad: five minutes of the quests' income, then a 15 minute wait shown on its button.
			session.Run("click BTShopController._toggleResource", "wait 0.1");
			BTDouble gold = new BTDouble(BTLocalUser.Instance.GetToken(TOKEN.GOLD));
			BTDouble income = BTGameController.Instance.m_questC.GetLastRewardsPer1Sec();
			income.Multiple(300);
			gold.Add(income);
			Press(Offer(10)._btnAds);
			Assert.NotNull(PopupManager.Instance.FindShowedPopup(POPUP.NO_AD));
			Assert.Equal(gold.GetStringNum(), BTLocalUser.Instance.GetToken(TOKEN.GOLD).GetStringNum());
			session.Run("wait 1");
			Assert.False(Offer(10)._btnAds.interactable);
			Assert.Equal("14:59", Offer(10)._tbtnAds.text);

			// The offerwall (Tapjoy, or NAS in Korean) has no offers here; back in the app nothing is credited.
			dia = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run("click IngameWallAd");
			PlayerPrefs.SetInt("lang", (int)LANGUAGE.KOREA);
			session.Run("click IngameWallAd", "wait 1");
			Assert.Equal(dia, HostSession.Tokens(TOKEN.DIAMOND));
		}
	}

	[Fact]
	public void ARealMoneyPurchaseIsDeclinedAndEvenAnApprovedOneGrantsNothingWithoutAValidReceipt()
	{
		using (var session = new HostSession())
		{
			BTShopController shop = BTGameController.Instance.m_shopC;
			string server = Path.Combine(session.ServerPath, "gameserver.json");
			Func<JArray> purchases = () => (JArray)JObject.Parse(File.ReadAllText(server))["purchases"];
			session.Run("click TabStart.toggleShop", "wait 1");
			long dia = HostSession.Tokens(TOKEN.DIAMOND);

			// Before the stage-50 tutorial real-money offers are closed; the server is not asked.
			Press(Offer(2)._btnCash);
			Assert.Equal(HostSession.Text("uiPopup41"), TopCommonText());
			Assert.Empty(purchases());
			session.Run("key escape", "wait 0.5");

			// After it (a cheat), the server gives the purchase its payload, the store takes the purchase and declines
			// the payment: its refusal, nothing granted.
			BTLocalUser.Instance.SetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50, true);
			Press(Offer(2)._btnCash);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupNetLoading>());
			session.Run("wait 0.5");
			Assert.Equal(2, (int)Assert.Single(purchases())["shopIndex"]);
			Assert.Equal(HostSession.Text("uiPopup26"), TopCommonText());
			session.Run("key escape", "wait 0.5");

			// A payment the store approves (only a test can) still needs its receipt to validate: with no store key
			// it doesn't, so the server gets no purchase log and grants nothing.
			StandardPurchasingModule.TestApprovePurchase("com.daltatia.infimercs.speed2for1day");
			Press(Offer(2)._btnCash);
			session.Run("wait 1");
			Assert.Equal(2, purchases().Count);
			Assert.DoesNotContain(purchases(), p => p["productId"] != null);
			Assert.False(PopupManager.Instance.IsPopup());
			Assert.False(shop.IsSpeed2State());
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, BTLocalUser.Instance.GetNumBuyShopItem(2));
			Assert.Equal(dia, HostSession.Tokens(TOKEN.DIAMOND));
		}
	}
}
