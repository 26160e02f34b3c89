/*
 * Holds inspector-assigned references to an image, a name text and an enter button, with no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVPElement : MonoBehaviour
{
	public Image imgPVP;
	public Text txtName;
	public Button btnEnter;
}
