using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The mail box through its popup: the main screen's mail button opens PopupMailBox, which fetches the server's
// mail into a table of CellMail rows; a row's detail and take buttons. (ServerClientTests takes mail by the calls.)
[Collection("Engine")]
public class MailTests
{
	[Fact]
	public void TheWelcomeMailIsListedReadAndTakenThroughTheMailPopup()
	{
		using (var session = new HostSession())
		{
			// Before stage 50 the mail button is hidden and the option popup's mail button locked.
			Assert.Null(UnityEngine.Object.FindObjectOfType<IngameMail>());
			SaveCodeTests.Option(session, "OptionShowMail");
			Assert.Equal(HostSession.Text("uiPopup" + (int)COMMON_POP.LOCK), SaveCodeTests.Shown(POPUP.COMMON));
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.MAIL));

			// Registered (the server's welcome mail waits), started again: the start answer lights the badge.
			SaveCodeTests.Unlock(session);
			session.Restart();
			session.Run("wait 0.1");
			Image badge = UnityEngine.Object.FindObjectOfType<IngameMailBadge>().GetComponent<Image>();
			Assert.Equal(Color.white, badge.color);

			session.Run("click IngameMail", "wait 0.1");
			PopupMailBox box = UnityEngine.Object.FindObjectOfType<PopupMailBox>();
			CellMail cell = Assert.Single(UnityEngine.Object.FindObjectsOfType<CellMail>());
			Assert.False(box._tNoneMail.gameObject.activeSelf);
			Assert.Equal("Welcome!", cell._tTitle.text);
			Assert.Equal("100", cell._tVal0.text);
			Assert.Equal("1000", cell._tVal1.text);

			session.Run("click CellMail._btnDetail", "wait 0.1");
			PopupMailDetail detail = UnityEngine.Object.FindObjectOfType<PopupMailDetail>();
			Assert.Equal("Welcome!", detail._tTitle.text);
			Assert.Equal(cell._tDesc.text, detail._tDesc.text);
			session.Run("key Escape", "wait 0.4");
			Assert.Null(PopupManager.Instance.FindShowedPopup(POPUP.MAIL_DEAIL));

			long dia = HostSession.Tokens(TOKEN.DIAMOND), medals = HostSession.Tokens(TOKEN.MEDAL);
			session.Run("click CellMail._btnGet", "wait 0.1");
			Assert.Equal(dia + 100, HostSession.Tokens(TOKEN.DIAMOND));
			Assert.Equal(medals + 1000, HostSession.Tokens(TOKEN.MEDAL));
			Assert.False(cell._btnGet.interactable);
			Assert.Equal(Color.clear, badge.color);

			// Kept across a restart; the box is empty then.
			session.Restart();
			Assert.Equal(dia + 100, HostSession.Tokens(TOKEN.DIAMOND));
			session.Run("click IngameMail", "wait 0.1");
			Assert.True(UnityEngine.Object.FindObjectOfType<PopupMailBox>()._tNoneMail.gameObject.activeSelf);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<CellMail>());
		}
	}
}
