/*
 * Plays the shot animation, then a one-second timer calls DelayTrash by name to return the shot to
 * its trasher.
 */
using UnityEngine;

public class BTMageShot : MonoBehaviour {
	IMageTrash _trasher;
	public BTMageShot() {
	}

	public void Init(IMageTrash trasher) {
		_trasher = trasher;
	}

	public void Shot() {
		GetComponent<Animator>().SetTrigger("shot");
		
		BTGameController.Instance.Start_Timer(gameObject, "DelayTrash", 1f, false, null);
	}

	void DelayTrash() {
		_trasher.TrashRange(this);
	}
}
