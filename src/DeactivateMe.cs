/*
 * Turns its own GameObject off as soon as Awake runs.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour
{
	void Awake()
	{
		gameObject.SetActive(false);
	}
}
