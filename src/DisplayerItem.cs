/*
 * Holds main and sub text pairs for remaining time, item count and slot, with no behavior of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayerItem : MonoBehaviour {

	public	Text	_remainTimeMainT;
	public	Text	_remainTimeSubT;
	public	Text	_numItemMainT;
	public	Text	_numItemSubT;
	public	Text	_slotMainT;
	public	Text	_slotSubT;
}
