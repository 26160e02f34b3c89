// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject. There is no Android here: no Java class
// is found, and every call answers nothing (default; an empty string for a string), without throwing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public T GetStatic<T>(string fieldName)
		{
			return Nothing<T>();
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Nothing<T>();
		}

		public void Dispose() { }

		static T Nothing<T>()
		{
			if (typeof(T) == typeof(string))
				return (T)(object)string.Empty;
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
