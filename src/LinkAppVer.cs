/*
 * Sets its Text to "V:" followed by Application.version at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkAppVer : MonoBehaviour 
{
	void Start()
	{
		Text text = GetComponent<Text>();
		text.text = "V:"+Application.version;
	}
}
