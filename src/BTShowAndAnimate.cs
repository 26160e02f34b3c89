/*
 * Fires the Animator's "show" trigger on request; the Animator is fetched once in Awake, so it
 * must be on the same object.
 */
using UnityEngine;

public class BTShowAndAnimate : MonoBehaviour{
	Animator m_anim;

	void Awake(){
		m_anim = GetComponent<Animator> ();
	}

	public void Show(){
		m_anim.SetTrigger ("show");
	}
	
}
