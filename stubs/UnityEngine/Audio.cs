// Stand-in for Unity's audio: AudioSource, AudioClip and AudioListener. Nothing is heard; a source
// keeps its clip and loop setting.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}
}
