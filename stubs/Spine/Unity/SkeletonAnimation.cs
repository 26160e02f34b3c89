// Stand-in for spine-unity's SkeletonAnimation: the component that holds a Spine skeleton and its animation
// state and advances the state on every Update by the simulated Time.deltaTime (nothing is drawn here).
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		// Runtime state, not copied by Instantiate (as in Unity, where it is not serialized).
		[System.NonSerialized]
		private Skeleton m_skeleton;
		[System.NonSerialized]
		private AnimationState m_state;

		public Skeleton skeleton {
			get {
				if (m_skeleton == null)
					m_skeleton = new Skeleton();
				return m_skeleton;
			}
		}

		public AnimationState state {
			get {
				if (m_state == null)
					m_state = new AnimationState();
				return m_state;
			}
		}

		void Update()
		{
			state.Update(Time.deltaTime);
		}
	}
}
