/*
 * Every frame, even in the editor, sizes the camera to show targetWidth across: 640 on a 1080x1920
 * screen gives size 5.69.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ScaleWidthCamera : MonoBehaviour
{
	public int targetWidth = 640; 

	public float pixelsToUnits = 100;

	public float ZoomFactor=1;


	private void Update()
	{
		int targetHeight = Mathf.RoundToInt(targetWidth / (float)Screen.width * Screen.height);
		GetComponent<Camera>().orthographicSize = (float)targetHeight / pixelsToUnits / 2;
	}
}
