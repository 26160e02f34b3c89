// Stand-in for the NAS offerwall plugin: no service is reached. init and open are logged; the offerwall never
// opens and no points or item purchases ever come back.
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

		public void init(bool playable, string userId, string handlerName)
		{
			Debug.Log("NAS offerwall: init (not available here)");
		}

		public void open(string userId)
		{
			Debug.Log("NAS offerwall: open (not available here)");
		}

		public void getUserPoint()
		{
		}

		public void purchaseItem(string itemId, int count)
		{
		}
	}
}
