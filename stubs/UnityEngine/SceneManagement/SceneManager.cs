// Stands in for UnityEngine.SceneManagement.SceneManager and Scene: scenes are the host's builders
// (Engine.RegisterScene); a load asked for during a frame happens at the end of that frame.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(Engine.ActiveSceneName, Engine.ActiveSceneIndex); }

		public static void LoadScene(string sceneName) { Engine.RequestSceneLoad(sceneName, -1); }

		public static void LoadScene(int sceneBuildIndex) { Engine.RequestSceneLoad(null, sceneBuildIndex); }
	}

	public struct Scene
	{
		readonly string m_name;
		readonly int m_buildIndex;

		internal Scene(string name, int buildIndex)
		{
			m_name = name;
			m_buildIndex = buildIndex;
		}

		public string name { get { return m_name; } }
		public int buildIndex { get { return m_buildIndex; } }
	}
}
