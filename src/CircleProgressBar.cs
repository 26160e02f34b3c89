/*
 * Animates the _Cutoff value of the attached Renderer's material from 0 up to at least 1 over
 * timeToComplete seconds, starting once in Start.
 */
using UnityEngine;
using System.Collections;

public class CircleProgressBar : MonoBehaviour {
	public int timeToComplete = 3;

	void Start (){
		StartCoroutine ( RadialProgress(timeToComplete) );
	}

	
	IEnumerator RadialProgress (float time){
		// With the default of 3 seconds, the value rises by about 0.333 per second of frame time.
		float rate = 1.0f/time;
		float i = 0.0f;
		while (i < 1.0f){
			i += Time.deltaTime * rate;
			Debug.Log( " gameObject.renderer.material " + gameObject.GetComponent<Renderer>().material );
			
			gameObject.GetComponent<Renderer>().material.SetFloat("_Cutoff", i);
			yield return 0;
		}
	}
}
