// Stands in for UnityEngine.MonoBehaviour: the base of the game's scripts. Lifecycle finds and calls their
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) and runs their coroutines and Invokes.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Lifecycle.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Lifecycle.StartCoroutine(this, methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Lifecycle.StartCoroutine(this, methodName, value, true);
		}

		public void StopAllCoroutines() { Lifecycle.StopAllCoroutines(this); }

		public void Invoke(string methodName, float time) { Lifecycle.AddInvoke(this, methodName, time); }

		public void CancelInvoke() { Lifecycle.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { Lifecycle.CancelInvoke(this, methodName); }

		public bool IsInvoking(string methodName) { return Lifecycle.IsInvoking(this, methodName); }
	}
}
