/*
 * Switches the PVP screen between its main view and its in-game view. ShowPvpMatch hides both
 * views. The refresh calls are forwarded to the main view.
 */
using UnityEngine;

public class BTPvp : MonoBehaviour {
	public BTPvpMain _pvpMain;
	public BTPvpIngame _pvpIngame;

	void Awake() {

	}

	public void ShowPvpMain() {
		gameObject.SetActive(true);

		_pvpMain.Show(true);
		_pvpIngame.Show(false);
	}

	public void ShowPvpMatch() {
		gameObject.SetActive(true);

		_pvpMain.Show(false);
		_pvpIngame.Show(false);
	}

	public void ShowPvpIngame() {
		gameObject.SetActive(true);

		_pvpMain.Show(false);
		_pvpIngame.Show(true);
	}

	public void ClosePvp() {
		gameObject.SetActive(false);
	}

	public void RefreshInfo() {
		_pvpMain.RefreshInfo();
	}

	public void RefreshLeagueClose() {
		_pvpMain.RefreshLeagueClose();
	}
}
