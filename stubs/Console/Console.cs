// Stand-in for the in-game log console (global namespace) that sits on the main camera: it keeps the last
// Debug.Log lines it has seen while enabled (through the engine's log sink, Engine.Log), and ShowToggle
// shows or hides them; showing prints the kept lines.
// Internal: a public global type named Console would hide System.Console in every project that references
// the game (host, tests). Inside the game assembly it still does, so code there writes System.Console. The
// host attaches it by type: typeof(BTGameController).Assembly.GetType("Console").
using System.Collections.Generic;
using UnityEngine;

internal class Console : MonoBehaviour
{
	private const int MaxLines = 100;

	[System.NonSerialized]
	private List<string> m_lines;
	private bool m_show;
	private bool m_printing;

	void OnEnable()
	{
		Engine.Log += Keep;
	}

	void OnDisable()
	{
		Engine.Log -= Keep;
	}

	private void Keep(string line)
	{
		if (m_printing)
			return;
		if (m_lines == null)
			m_lines = new List<string>();
		if (m_lines.Count == MaxLines)
			m_lines.RemoveAt(0);
		m_lines.Add(line);
	}

	public void ShowToggle()
	{
		m_show = !m_show;
		if (!m_show || m_lines == null)
			return;
		m_printing = true;
		Engine.Log("--- console (" + m_lines.Count + " lines) ---");
		foreach (string line in m_lines.ToArray())
			Engine.Log(line);
		m_printing = false;
	}
}
