// Stand-in for the NAS offerwall plugin: no service is reached. init and open are logged; open pauses and resumes
// the app, as the offerwall's screen does when it covers the game and is closed (there are no offers here);
// getUserPoint answers the handler object named at init with a balance of 0; no item purchase ever comes back.
using UnityEngine;

namespace Nas
{
	public class Plugin
	{
		private static Plugin s_instance;

		public static Plugin Instance {
			get {
				if (s_instance == null)
					s_instance = new Plugin();
				return s_instance;
			}
		}

		private string m_handlerName;

		public void init(bool playable, string userId, string handlerName)
		{
			m_handlerName = handlerName;
			Debug.Log("NAS offerwall: init (not available here)");
		}

		public void open(string userId)
		{
			Debug.Log("NAS offerwall: open (no offers here)");
			Engine.ApplicationPause(true);
			Engine.ApplicationPause(false);
		}

		public void getUserPoint()
		{
			GameObject handler = GameObject.Find(m_handlerName);
			if (handler != null)
				handler.GetComponent<EventHandler>().OnUserPointSuccess(0, "");
		}

		public void purchaseItem(string itemId, int count)
		{
		}
	}
}
