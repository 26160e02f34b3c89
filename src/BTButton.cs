/*
 * Scales its object to 1.2 on press and back to 1 on cancel using 0.2-second iTween tweens.
 * Release restores the scale and plays the AudioSource that RequireComponent guarantees.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class BTButton : MonoBehaviour {

	public virtual void Ani_ClickDown()
	{
		var hash = new Hashtable();
		hash.Add("x",1.2f);
		hash.Add("y",1.2f);
		hash.Add("time",0.2f);
		iTween.ScaleTo(gameObject, hash);
	}

	public virtual void Ani_ClickCancel()
	{
		var hash = new Hashtable();
		hash.Add("x",1f);
		hash.Add("y",1f);
		hash.Add("time",0.2f);
		iTween.ScaleTo(gameObject, hash);
	}

	public virtual void ClickUp()
	{
		Ani_ClickCancel();
		GetComponent<AudioSource>().Play();
	}
}
