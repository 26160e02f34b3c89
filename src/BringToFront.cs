/*
 * Each enable moves the object to the last sibling slot, so it renders above its UI siblings.
 */
using UnityEngine;

public class BringToFront : MonoBehaviour
{
	void OnEnable ()
	{
		transform.SetAsLastSibling();
	}
}
