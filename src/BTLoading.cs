/*
 * Shows a loading overlay for a dungeon run. Reset stores the run's numbers, activates the object
 * and starts Load. After _timeLoading seconds, Load prepares and starts the dungeon and plays the
 * "ending" animation. LoadPost then hides the overlay.
 */
using UnityEngine;
using System.Collections;

public class BTLoading : MonoBehaviour {
	private int _num;
	private int _subNum;
	private int _difficulty;

	public Animator _anim;
	public float _timeLoading = 1f;

	void Awake() {
	}

	public void Reset(int num, int subNum, int difficulty) {
		gameObject.SetActive(true);

		_num = num;
		_subNum = subNum;
		_difficulty = difficulty;

		StartCoroutine(Load());
	}

	IEnumerator Load() {
		yield return new WaitForSeconds(_timeLoading);

		BTGameController.Instance.PrepareForDungeon(_num, _subNum, _difficulty);
		BTGameController.Instance.m_dungeonC.StartDungeon();

		_anim.SetTrigger("ending");

		StartCoroutine(LoadPost());
	}

	IEnumerator LoadPost() {
		// The half-second wait gives the "ending" animation time to play before the object is
		// deactivated.
		yield return new WaitForSeconds(1f/2f);
		gameObject.SetActive(false);
	}
}
