/*
 * Shows a mail's title and message, read on each GoActive from the "title" and "msg" keys of the
 * IDictionary held in the PanelParam on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;

public class PopupMailDetail : MonoBehaviour, IPopup {

	public Text _tTitle, _tDesc;
	
	void Awake()
	{
	}

	public void GoActive()
	{
		PanelParam p = GetComponent<PanelParam>();
		IDictionary dict = (IDictionary)p.GetParamObj();

		string title = System.Convert.ToString(dict["title"]);
		_tTitle.text = title;

		string msg = System.Convert.ToString(dict["msg"]);
		_tDesc.text = msg;
	}

	public void GoActive(UnityAction action)
	{
	}
}
