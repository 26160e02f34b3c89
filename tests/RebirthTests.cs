using System;
using UnityEngine;
using Xunit;

// Rebirth, the way a player reaches it: the stage-50 tutorial's name (which unlocks it), then the rebirth
// button of the floor head at stage 30 or more, the rebirth popup, and the server's answer: medals for the floor,
// the quests, gold and floor start over, the rebirth level and the quest buff grow with the floor, and the save
// made before it stays on the server under a rebirth code.
[Collection("Engine")]
public class RebirthTests
{
	[Fact]
	public void ARebirthAtStage50PaysMedalsStartsOverAndRaisesTheRebirthLevelAndQuestBuff()
	{
		using (var session = new HostSession())
		{
			session.Register("Reborn");
			int rebirths = BTLocalUser.Instance.GetArchievement_totalRebirth();
			BTQuestController questC = BTGameController.Instance.m_questC;

			// Below stage 30 the button only says so.
			session.Run("call BTFloorController.ClickRebirthButton");
			Assert.Equal(HostSession.Text("uiPopup39"), UnityEngine.Object.FindObjectOfType<PopupCommon>()._desc.text);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopupRebirth>());
			session.Run("click PopupCommon._btnConfirm");

			// Stage 50 with an automated quest: the popup offers 215 medals (100, +50 at 40, +65 at 50).
			BTLocalUser.Instance.AddToken(TOKEN.GOLD, new BTDouble(1000));
			session.Run("click QuestElement#1.btnOpen", "wait 0.1", "click TopMenuQuest.m_BtnCostAuto");
			BTGameController.Instance.Test_SkipStage(49);
			session.Run("wait 3");
			Assert.Equal(1, questC.GetAutoQuestNextIndex());
			long medals = HostSession.Tokens(TOKEN.MEDAL);
			session.Run("call BTFloorController.ClickRebirthButton");
			PopupRebirth popup = UnityEngine.Object.FindObjectOfType<PopupRebirth>();
			Assert.Equal("215", popup._tRebirthReward.text);

			// The server's answer comes a frame later: medals paid, quests, gold and floor start over.
			session.Run("click PopupRebirth._btnRebirth");
			Assert.Equal(medals, HostSession.Tokens(TOKEN.MEDAL));
			HostSession.Frame();
			Assert.Equal(medals + 215, HostSession.Tokens(TOKEN.MEDAL));
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopupRebirth>());
			Assert.Equal(1, BTLocalUser.Instance.GetCurrentFloor());
			Assert.Equal(10, HostSession.Tokens(TOKEN.GOLD));
			Assert.Equal(0, questC.GetAutoQuestNextIndex());
			Assert.False(questC.GetQuestData(0)._isOpened);
			Assert.Equal(rebirths + 1, BTLocalUser.Instance.GetArchievement_totalRebirth());
			// Stage 50 gives rebirth level 1 (its buff shown after 3 s) and opens the second quest's buff.
			Assert.Equal(1, BTLocalUser.Instance.GetLevel_RebirthStage50());
			Assert.Equal(1, BTLocalUser.Instance.GetLevel_QuestBuff());
			session.Run("wait 3.1");
			Assert.Equal(HostSession.Text("uiTitleBuffRebirth") + " Lv.1", UnityEngine.Object.FindObjectOfType<PopupFxRibirthBuff>()._tLev.text);
			Assert.Equal("Lv.1", UnityEngine.Object.FindObjectOfType<RebirthLevelIcon>()._tLevRebirth.text);
			// The server keeps the save from before the rebirth under a code.
			string code = BTLocalUser.Instance.GetTmpCode();
			Assert.False(string.IsNullOrEmpty(code));

			// All of it is in the save.
			session.Restart();
			Assert.Equal(1, BTLocalUser.Instance.GetCurrentFloor());
			Assert.Equal(medals + 215, HostSession.Tokens(TOKEN.MEDAL));
			Assert.Equal(1, BTLocalUser.Instance.GetLevel_RebirthStage50());
			Assert.Equal(rebirths + 1, BTLocalUser.Instance.GetArchievement_totalRebirth());
		}
	}
}
