// Stand-in for the NAS offerwall plugin's callback receiver base class: the plugin calls these on the handler
// object; the stand-in plugin (Nas.Plugin) calls only OnUserPointSuccess, with a balance of 0.
using UnityEngine;

namespace Nas
{
	public class EventHandler : MonoBehaviour
	{
		public virtual void OnNASWallClose() { }
		public virtual void OnUserPointSuccess(int point, string unit) { }
		public virtual void OnUserPointError(int code) { }
		public virtual void OnPurchaseItemSuccess(string itemId, int purchaseCount, int point, string unit) { }
		public virtual void OnPurchaseItemNotEnoughPoint(string itemId, int purchaseCount) { }
		public virtual void OnPurchaseItemError(string itemId, int purchaseCount, int errorCode) { }
	}
}
