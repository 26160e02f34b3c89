/*
 * Shows a gold amount passed as PanelParam's object parameter, turned into text with
 * Convert.ToString.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupReportGold : MonoBehaviour, IPopup
{

	public Text _tGold;

	public PopupReportGold()
	{
	}

	public void GoActive()
	{
		PanelParam pp = GetComponent<PanelParam> ();
		object o = pp.GetParamObj ();
		string v = System.Convert.ToString (o);
		this._tGold.text = v;
	}

	
	public void GoActive(UnityEngine.Events.UnityAction action)
	{
		
	}

}
