/*
 * Puts the minion detail tab on its first page, detail shown and the Rev page hidden with matching
 * toggles, on Start and on each later re-enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TabMinionDetail : MonoBehaviour {

	private	bool _isStarted = false;


	public Toggle toggleInit;
	public Toggle toggleRev;

	public GameObject baseMinion;

	public GameObject DetailMinion;
	public GameObject RevMinion;

	void Awake()
	{
	}

	void Start ()
	{
		_isStarted = true;

		baseMinion.SetActive(true);

		DetailMinion.SetActive(true);
		RevMinion.SetActive(false);
		
		toggleInit.isOn = true;
		toggleRev.isOn = false;

	}

	void OnEnable()
	{
		// OnEnable runs before the first Start; the flag leaves that first setup to Start.
		if (_isStarted == false) return;

		baseMinion.SetActive(true);

		DetailMinion.SetActive(true);
		RevMinion.SetActive(false);
		toggleInit.isOn = true;
		toggleRev.isOn = false;
	}
	


}
