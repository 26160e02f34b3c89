// Stand-in for the Spine runtime's AnimationState: which animation plays on each track, advanced on
// simulated time by SkeletonAnimation.Update (scaled by TimeScale). With no animation data here, the
// lengths and keyed events come from the table below: "attack" lasts 0.3 s with "atk" at 0.15 s (short
// enough to end before a tower's next swing, about 0.35 s later), "skill_1"/"skill_2" last 1 s with
// "sk1"/"sk2" at 0.5 s, any other animation lasts 1 s without events.
// SetAnimation ends the track's current animation (End, while ToString still names it) and starts the new
// one (Start). A non-looping animation ends by itself at its length (End, then the track is empty).
// ToString names the animation on track 0 ("" when none).
using System;
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		private class Track
		{
			public string name;
			public bool loop;
			public float time;
			public float duration;
			public float eventTime;
			public string eventName;
		}

		// Animation name -> length, keyed event time, keyed event name.
		private static readonly Dictionary<string, Track> s_animations = new Dictionary<string, Track> {
			{ "attack", new Track { duration = 0.3f, eventTime = 0.15f, eventName = "atk" } },
			{ "skill_1", new Track { duration = 1f, eventTime = 0.5f, eventName = "sk1" } },
			{ "skill_2", new Track { duration = 1f, eventTime = 0.5f, eventName = "sk2" } },
		};

		private readonly List<Track> m_tracks = new List<Track>();

		public float TimeScale = 1f;

		public event Action<AnimationState, int> Start;
		public event Action<AnimationState, int> End;
		public event Action<AnimationState, int, Spine.Event> Event;

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (m_tracks.Count <= trackIndex)
				m_tracks.Add(null);
			if (m_tracks[trackIndex] != null) {
				if (End != null)
					End(this, trackIndex);
			}

			var track = new Track { name = animationName, loop = loop, duration = 1f };
			Track keyed;
			if (s_animations.TryGetValue(animationName, out keyed)) {
				track.duration = keyed.duration;
				track.eventTime = keyed.eventTime;
				track.eventName = keyed.eventName;
			}
			m_tracks[trackIndex] = track;
			if (Start != null)
				Start(this, trackIndex);
		}

		public void Update(float delta)
		{
			for (int i = 0; i < m_tracks.Count; i++) {
				Track track = m_tracks[i];
				if (track == null)
					continue;
				float last = track.time;
				track.time += delta * TimeScale;
				if (track.eventName != null && Event != null) {
					int fires;
					if (track.loop)
						fires = (int)(Math.Floor((track.time - track.eventTime) / track.duration) - Math.Floor((last - track.eventTime) / track.duration));
					else
						fires = last < track.eventTime && track.time >= track.eventTime ? 1 : 0;
					for (int n = 0; n < fires && m_tracks[i] == track; n++)
						Event(this, i, new Spine.Event(new EventData(track.eventName)));
				}
				if (m_tracks[i] == track && !track.loop && track.time >= track.duration) {
					if (End != null)
						End(this, i);
					if (m_tracks[i] == track)
						m_tracks[i] = null;
				}
			}
		}

		public override string ToString()
		{
			if (m_tracks.Count == 0 || m_tracks[0] == null)
				return "";
			return m_tracks[0].name;
		}
	}
}
