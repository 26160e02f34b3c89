// Stands in for UnityEngine.Resources: prefab paths come from the host's prefab table (Engine.RegisterPrefab),
// text/bytes files from the Resources folder (Engine.ResourcesPath) as TextAsset, art types as blank placeholders.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path, null); }

		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }

		public static T Load<T>(string path) where T : Object { return Engine.LoadResource(path, typeof(T)) as T; }
	}
}
