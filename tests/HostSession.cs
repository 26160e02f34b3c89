using System;
using System.IO;
using UnityEngine;
using Xunit;

// A start of the game the way `dotnet run --project host` starts it, for the tests: a fresh engine, a persistent
// data folder of its own (saves, PlayerPrefs) and a game server folder of its own, the host's scene and prefab tables
// and its typed commands, script exceptions thrown. Tests that use it belong to the collection "Engine" (one engine).
public sealed class HostSession : IDisposable
{
	readonly bool _throwing = Engine.ThrowExceptions;
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
	public readonly string ServerPath = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));

	public bool SawIntro;	// whether the last Start showed the intro

	public HostSession()
	{
		Engine.ThrowExceptions = true;
		Start();
	}

	// Boot scene: the server answers START_FIRST; a new user clicks through the intro, whose last page loads UI10.
	public void Start()
	{
		Boot();
		SawIntro = Engine.ActiveSceneName == "Title";
		if (SawIntro)
			Run("click BTIntro1._btnNext", "click BTIntro2._btnNext", "click BTIntro3._btnNext", "click BTIntro4._btnNext", "wait 1");
		Assert.Equal("UI10", Engine.ActiveSceneName);
	}

	// The boot scene's first second in this session's folders, where the server's first answer has arrived.
	public void Boot()
	{
		Engine.Reset();
		Engine.PersistentDataPath = DataPath;
		GameServer.Server.FolderPath = ServerPath;
		Program.Boot();
		Run("wait 1");
	}

	// Quit and start again in the same data folder.
	public void Restart()
	{
		Assert.False(Program.Execute("quit", TextWriter.Null));
		Start();
	}

	// Quit, stay closed for the given seconds (the device clock, UnbiasedTime, runs on) and start again.
	public void RestartAfter(float seconds)
	{
		Assert.False(Program.Execute("quit", TextWriter.Null));
		Engine.Reset();
		Engine.Run(seconds, 60f);
		Start();
	}

	// A name registered the way a new player registers it: the first tutorial is read, then the stage-50 one (shown
	// from floor 30 on), whose last page asks for the name; the server takes it and the player rebirths. Returns
	// when the rebirth tutorial is read and the tutorials' diamond popups are confirmed.
	public void Register(string name)
	{
		Run("wait 2");
		ReadTutorial();
		BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_STAGE50, 0f);
		Frame();
		ReadTutorial();
		BTInputName input = UnityEngine.Object.FindObjectOfType<BTInputName>();
		input._ifName.text = name;
		input._btnConfirm.onClick.Invoke();
		Run("wait 3");
		Assert.Equal(name, BTLocalUser.Instance.GetUserName());
		ReadTutorial();
		ConfirmRewards();
	}

	// The tutorials' diamond popups confirmed.
	public static void ConfirmRewards()
	{
		GameObject popup;
		while ((popup = PopupManager.Instance.FindShowedPopup(POPUP.COMMON_STRICT)) != null)
		{
			popup.GetComponent<PopupCommon>()._btnConfirm.onClick.Invoke();
			Frame();
		}
	}

	public static long Tokens(TOKEN t) { return BTLocalUser.Instance.GetToken(t).GetLongForSecure(); }

	// The open tutorial, if any, read to its last page and confirmed.
	public static void ReadTutorial()
	{
		BTTutorial tutorial = UnityEngine.Object.FindObjectOfType<BTTutorial>();
		if (tutorial == null) return;
		while (tutorial._btnContinue.gameObject.activeSelf) tutorial._btnContinue.onClick.Invoke();
		tutorial._btnConfirm.onClick.Invoke();
		Frame();
	}

	// Runs the command lines through the host; returns what they printed.
	public string Run(params string[] lines)
	{
		var output = new StringWriter();
		foreach (string line in lines) Assert.True(Program.Execute(line, output), line);
		return output.ToString();
	}

	public static void Frame() { Engine.Step(1f / 30f); }

	// The tap command that `screen` shows for the map box.
	public string BoxTap()
	{
		return System.Text.RegularExpressions.Regex.Match(Run("screen"), @"== map box \w+: (tap -?\d+ -?\d+)").Groups[1].Value;
	}

	public static string Text(string key) { return BTDataManager.Instance.GetLocalizedString(key); }

	public void Dispose()
	{
		Engine.ThrowExceptions = _throwing;
		Engine.Reset();
		Engine.PersistentDataPath = null;
		GameServer.Server.FolderPath = null;
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		if (Directory.Exists(ServerPath)) Directory.Delete(ServerPath, true);
	}
}
