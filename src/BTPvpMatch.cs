using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour yet; both lifecycle methods are empty.
/// </summary>
public class BTPvpMatch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
