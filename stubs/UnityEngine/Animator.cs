// Stand-in for Unity's Animator. No animation runs: a trigger is recorded as the state the animator
// is in, which GetCurrentAnimatorStateInfo(...).IsName answers.
using System;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[NonSerialized] string m_State;

		public void SetTrigger(string name)
		{
			m_State = name;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_State);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string m_Name;

		internal AnimatorStateInfo(string name)
		{
			m_Name = name;
		}

		public bool IsName(string name)
		{
			return m_Name == name;
		}
	}
}
