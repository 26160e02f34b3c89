/*
 * Plays one clip picked at random from m_audios at a volume scale of 0.4, and does nothing when
 * the array is empty.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTAudioRandomPlayer : MonoBehaviour {
	public AudioClip[] m_audios;

	public void RandomPlay(){
		int total = m_audios.Length;
		if (total == 0) {
			return;
		}

		// The integer Range excludes its upper bound, so roll is 0 to total-1.
		int roll = Random.Range(0, total);

		GetComponent<AudioSource>().PlayOneShot(m_audios[roll], 0.4f);
	}
}
