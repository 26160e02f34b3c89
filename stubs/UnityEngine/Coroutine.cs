// Stands in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds and WaitForEndOfFrame: what a coroutine
// may yield; Lifecycle resumes it (null/other: next frame after Update; WaitForSeconds: on scaled Time.time;
// WaitForEndOfFrame: at the end of the frame; a Coroutine: when it has finished; an IEnumerator: runs nested).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal int m_yieldFrame;
		internal float m_resumeTime;
		internal bool m_endOfFrame;
		internal Coroutine m_waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
