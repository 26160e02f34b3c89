using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The quests, the way a player runs them on the quest tab: open a quest, start it, its timer pays gold; the
// upgrade button levels it up for gold; the diamond button automates it, so it runs again by itself, and an
// automated quest pays (60% of) what it earned while the game was closed, reported in a popup.
[Collection("Engine")]
public class QuestTests
{
	static long Gold() { return HostSession.Tokens(TOKEN.GOLD); }

	// The gold the first quest paid while the commands ran: the floor battle goes on meanwhile, and each kill pays
	// 10 gold this early (5% of the quests' income a second, at least 10), the quest 8 or 9 a cycle.
	static long QuestPay(HostSession session, params string[] commands)
	{
		long gold = Gold();
		session.Run(commands);
		return (Gold() - gold) % 10;
	}

	[Fact]
	public void AQuestPaysGoldLevelsUpRunsByItselfOnceAutomatedAndPaysWhileTheGameIsClosed()
	{
		using (var session = new HostSession())
		{
			BTQuestController questC = BTGameController.Instance.m_questC;
			var herbs = (QuestElement)questC.m_tableView.GetCellAtRow(0);
			bool running;
			double end;

			// The first quest opens for nothing and runs for its 5 s when started, then waits to be started again.
			Assert.Equal(0, QuestPay(session, "click QuestElement#1.btnOpen", "click QuestElement#1.btnStart", "wait 4.8"));
			Assert.True(questC.GetQuestData(0)._isOpened);
			Assert.False(herbs.btnStart.interactable);
			Assert.Equal(8, QuestPay(session, "wait 0.3"));
			Assert.True(herbs.btnStart.interactable);
			Assert.Equal(0, QuestPay(session, "wait 6"));
			questC.GetDoingInfo(0, out running, out end);
			Assert.False(running);

			// A tap on the upgrade button: 10 gold, one level, one more gold a cycle.
			long gold = Gold();
			var tap = new PointerEventData(EventSystem.current);
			herbs._btnQuestUp.OnPointerDown(tap);
			herbs._btnQuestUp.OnPointerUp(tap);
			Assert.Equal(gold - 10, Gold());
			Assert.Equal("Lv.2", herbs._txtLev.text);
			Assert.Equal("9", herbs.textReward.text);

			// Automated for 50 diamonds through the confirm popup: it starts now and again after every cycle.
			long dia = HostSession.Tokens(TOKEN.DIAMOND);
			session.Run("click TopMenuQuest.m_BtnAutoDia", "click PopupCommonDia._btnConfirm");
			Assert.Equal(dia - 50, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopupCommonDia>());
			Assert.Equal(1, questC.GetAutoQuestNextIndex());
			Assert.Equal(0, QuestPay(session, "wait 4.9"));
			Assert.Equal(9, QuestPay(session, "wait 0.2"));
			Assert.Equal(0, QuestPay(session, "wait 4.8"));
			Assert.Equal(9, QuestPay(session, "wait 0.2"));

			// Back, the exit prompt saves, the game ends; closed for an hour, on the next start the automated quest
			// pays 60% of its 720 cycles (719 when the game's clock, set to the server's whole seconds, lost one),
			// reported.
			session.Run("key escape");
			gold = Gold();
			Assert.False(Program.Execute("click PopupExit.BtnExit", System.IO.TextWriter.Null));
			session.RestartAfter(3600);
			long offline = Gold() - gold;
			PopupReportGold report = UnityEngine.Object.FindObjectOfType<PopupReportGold>();
			Assert.NotNull(report);
			Assert.InRange(offline, 719 * 9 * 6 / 10, 720 * 9 * 6 / 10);
			Assert.Equal("3.88A", report._tGold.text);
			Assert.True(BTGameController.Instance.m_questC.GetQuestData(0)._isAuto);

			// Held, the button levels up once a frame, and after 3 s ten levels a frame, each at its own level's
			// price (10 gold more a level): ten at once cost what ten taps would. (A kill in the same frame pays 10.)
			questC = BTGameController.Instance.m_questC;
			herbs = (QuestElement)questC.m_tableView.GetCellAtRow(0);
			BTLocalUser.Instance.AddToken(TOKEN.GOLD, new BTDouble(1000000));
			herbs._btnQuestUp.OnPointerDown(tap);
			int from;
			do
			{
				from = questC.GetQuestData(0)._level.GetValue();
				gold = Gold();
				HostSession.Frame();
			} while (questC.GetQuestData(0)._level.GetValue() - from < 10);
			herbs._btnQuestUp.OnPointerUp(tap);
			Assert.InRange(gold - Gold(), 100 * from + 550 - 10, 100 * from + 550);
		}
	}

	[Fact]
	public void QuestsAreAutomatedForGoldOnlyInTurnAndOnceOpenedUpToTheLastAcrossARestart()
	{
		using (var session = new HostSession())
		{
			BTQuestController questC = BTGameController.Instance.m_questC;
			// Not yet opened, or not enough gold (500): the gold button automates nothing.
			session.Run("click TopMenuQuest.m_BtnCostAuto", "click QuestElement#1.btnOpen", "click TopMenuQuest.m_BtnCostAuto");
			Assert.Equal(0, questC.GetAutoQuestNextIndex());
			Assert.Equal(100, Gold());

			// With gold enough (the buttons follow it on the next frame), each quest in turn, once opened; after the last
			// one there is nothing more to automate, in this start and the next.
			BTLocalUser.Instance.AddToken(TOKEN.GOLD, new BTDouble("999,999,999,999,999,999,999,999"));
			session.Run("wait 0.1", "click TopMenuQuest.m_BtnCostAuto", "click TopMenuQuest.m_BtnCostAuto");
			Assert.Equal(1, questC.GetAutoQuestNextIndex());
			for (int i = 2; i <= questC.GetQuestNum(); i++)
				session.Run("click QuestElement#" + i + ".btnOpen", "wait 0.1", "click TopMenuQuest.m_BtnCostAuto", "wait 0.1");
			Assert.Equal(questC.GetQuestNum(), questC.GetAutoQuestNextIndex());
			Assert.True(questC.GetQuestData(questC.GetQuestNum() - 1)._isAuto);

			session.Run("key escape");
			Assert.False(Program.Execute("click PopupExit.BtnExit", System.IO.TextWriter.Null));
			session.RestartAfter(60);
			questC = BTGameController.Instance.m_questC;
			Assert.Equal(questC.GetQuestNum(), questC.GetAutoQuestNextIndex());
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupReportGold>());
		}
	}
}
