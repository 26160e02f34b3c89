/*
 * Registers the tutorial contents and shows them on request. Init builds the tutorial UI under the
 * "IdleGameUI" object once and fills a table that maps each TUTORIAL_INDEX to a BTTutoData: a
 * display type plus an ordered list of string keys. ShowTutorial marks a tutorial as showing and,
 * after an optional delay, asks the BTTutorial component to reset to that index; CloseTuto clears
 * the flag. ShowRebirth plays the rebirth effect and schedules the buff popup and the matching
 * rebirth tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One tutorial entry: how it is displayed and its text keys in display order.
/// </summary>
public class BTTutoData {
	public TUTORIAL_TYPE _type;
	public List<string> _texts;

	public BTTutoData(TUTORIAL_TYPE type) {
		_type = type;
		_texts = new List<string> ();
	}

	public void AddText(string str) {
		_texts.Add (str);
	}
}

public class BTTutorialController : MonoBehaviour {
	/// <summary>
	/// Guards the one-time setup in Init, so repeat calls neither instantiate a second tutorial nor
	/// re-add dictionary keys, which Add would reject with an exception.
	/// </summary>
	private bool _isLoadedTutorial;
	private BTTutorial _tutorial;

	private Dictionary<TUTORIAL_INDEX, BTTutoData> _tutoDatas;
	public Animator	_fxRebirth;

	/// <summary>
	/// True from a ShowTutorial call until CloseTuto; it is set before the delayed reset runs.
	/// </summary>
	private bool _isShow;

	// Use this for initialization
	public void Init () {
		// Init hides the rebirth effect and clears the showing flag on every call, but loads and
		// registers tutorials only the first time.
		_fxRebirth.gameObject.SetActive (false);
		if (!_isLoadedTutorial) {
			// GameObject.Find returns null if no active object has this name, so Init needs the
			// IdleGameUI object to be present and active.
			GameObject parent = GameObject.Find ("IdleGameUI");
			GameObject go = Instantiate (Resources.Load ("UI/Tutorial/Tutorial")) as GameObject;
			go.transform.SetParent (parent.transform);
			go.transform.localScale = new Vector3 (1f, 1f, 1f);
			Image img = go.GetComponent<Image> ();
			img.rectTransform.anchorMin = new Vector2 (0f, 0f);
			img.rectTransform.anchorMax = new Vector2 (1f, 1f);
			img.rectTransform.offsetMin = new Vector2 (0f, 0f);
			img.rectTransform.offsetMax = new Vector2 (0f, 0f);

			_tutorial = go.GetComponent<BTTutorial>();
			_isLoadedTutorial = true;
			go.SetActive(false);

			// Each index gets exactly one entry; the number of keys sets how many texts that
			// tutorial has, for example five for FIRST_GAME_START.
			_tutoDatas = new Dictionary<TUTORIAL_INDEX, BTTutoData>();
			BTTutoData temp = new BTTutoData(TUTORIAL_TYPE.NORMAL);
			temp.AddText("tuto_first_start_0");
			temp.AddText("tuto_first_start_1");
			temp.AddText("tuto_first_start_2");
			temp.AddText("tuto_first_start_3");
			temp.AddText("tuto_first_start_4");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_GAME_START, temp);


			temp = new BTTutoData(TUTORIAL_TYPE.NORMAL);
			temp.AddText("tuto_minion_0");
			temp.AddText("tuto_minion_1");
			temp.AddText("tuto_minion_2");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_MINION, temp);

			temp = new BTTutoData(TUTORIAL_TYPE.NORMAL);
			temp.AddText("tuto_m_store_0");
			temp.AddText("tuto_m_store_1");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_MINION_STORE, temp);

			temp = new BTTutoData(TUTORIAL_TYPE.INPUT_TEXT);
			temp.AddText("tuto_input_0");
			temp.AddText("tuto_input_1");
			temp.AddText("tuto_input_2");
			temp.AddText("tuto_input_3");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_STAGE50, temp);

			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_rebirth_0");
			_tutoDatas.Add(TUTORIAL_INDEX.REBIRTH, temp);

			// 처음 리벤 할때.
			temp = new BTTutoData(TUTORIAL_TYPE.NORMAL);
			temp.AddText("tuto_rebirth_first_0");
			temp.AddText("tuto_rebirth_first_1");
			temp.AddText("tuto_rebirth_first_2");
			_tutoDatas.Add(TUTORIAL_INDEX.REBIRTH_FIRST, temp);

			temp = new BTTutoData(TUTORIAL_TYPE.NORMAL);
			temp.AddText("tuto_dungeon_0");
			temp.AddText("tuto_dungeon_1");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_DUNGEON, temp);

			temp = new BTTutoData(TUTORIAL_TYPE.NORMAL);
			temp.AddText("tuto_relic_0");
			temp.AddText("tuto_relic_1");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_RELIC, temp);

			temp = new BTTutoData(TUTORIAL_TYPE.NORMAL);
			temp.AddText("tuto_magic_0");
			temp.AddText("tuto_magic_1");
			temp.AddText("tuto_magic_2");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_MAGIC, temp);

			temp = new BTTutoData(TUTORIAL_TYPE.NORMAL);
			temp.AddText("tuto_pvp_0");
			temp.AddText("tuto_pvp_1");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_PVP, temp);

			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_auto_quest_0");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_AUTO_QUEST_DESC, temp);
			// 피쳐 튜토
			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_first_press_quest_open_0");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_PRESS_QUEST_OPEN, temp);
			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_first_press_quest_start_0");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_PRESS_QUEST_START, temp);
			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_first_press_minion_upgrade_0");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_PRESS_MINION_UPGRADE, temp);
			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_first_press_minion_detail_0");
			temp.AddText("tuto_first_press_minion_detail_1");
			temp.AddText("tuto_first_press_minion_detail_2");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_PRESS_MINION_DETAIL, temp);
			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_first_press_minion_reinforce_0");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_PRESS_MINION_REINFORCE, temp);
			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_first_press_dungeon_search_0");
			temp.AddText("tuto_first_press_dungeon_search_1");
			temp.AddText("tuto_first_press_dungeon_search_2");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_PRESS_DUNGEON_SEARCH, temp);
			temp = new BTTutoData(TUTORIAL_TYPE.TEXT_ONLY);
			temp.AddText("tuto_first_shop_0");
			temp.AddText("tuto_first_shop_1");
			_tutoDatas.Add(TUTORIAL_INDEX.FIRST_SHOP, temp);
		}
		_isShow = false;
	}

	/// <summary>
	/// The reset runs inside a coroutine after its wait, so even with the default delay of 0 it
	/// happens after this call returns.
	/// </summary>
	public void ShowTutorial(TUTORIAL_INDEX tutorialIndex, float delay = 0f) {
		_isShow = true;
		StartCoroutine (DelayReset (tutorialIndex, delay));
	}

	private IEnumerator DelayReset(TUTORIAL_INDEX tutorialIndex, float delay) {
		yield return new WaitForSeconds (delay);
		_tutorial.Reset (tutorialIndex);
	}

	private IEnumerator HideFxRebirth() {
		yield return new WaitForSeconds (3f);
		_fxRebirth.gameObject.SetActive (false);
	}

	private IEnumerator ShowFxRebirthBUff() {
		yield return new WaitForSeconds (3f);
		PopupManager.Instance.Show (POPUP.FX_REBIRTH_BUFF, 0u, 0, null);
	}

	/// <summary>
	/// Plays the rebirth effect and hides it after 3 seconds. The tutorial waits 2 seconds, or 5
	/// when isLevupStage50 is set, because the buff popup then appears at 3 seconds and the
	/// tutorial follows 2 seconds after it. REBIRTH_FIRST is shown until the local user has it
	/// marked done, and REBIRTH afterwards.
	/// </summary>
	public void ShowRebirth(bool isLevupStage50) {
		_fxRebirth.gameObject.SetActive (true);
		_fxRebirth.SetTrigger ("rebirth");

		float delayTutorial = 2f;
		if (isLevupStage50) {
			StartCoroutine (ShowFxRebirthBUff ());
			delayTutorial += 3f;
		}
		bool isDone = BTLocalUser.Instance.GetTutorialDone (TUTORIAL_INDEX.REBIRTH_FIRST);
		if (!isDone) {
			ShowTutorial (TUTORIAL_INDEX.REBIRTH_FIRST, delayTutorial);
		} else {
			ShowTutorial (TUTORIAL_INDEX.REBIRTH, delayTutorial);
		}
		
		StartCoroutine (HideFxRebirth ());
	}

	public bool IsShow() {
		return _isShow;
	}

	/// <summary>
	/// Throws if Init has not run or the index has no entry; the indexer never returns null for a
	/// missing key.
	/// </summary>
	public BTTutoData GetTutoData(TUTORIAL_INDEX index) {
		return _tutoDatas [index];
	}

	/// <summary>
	/// Only clears the flag; it does not hide the tutorial object or stop a pending delayed reset.
	/// </summary>
	public void CloseTuto() {
		_isShow = false;
	}
}
