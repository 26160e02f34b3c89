/*
 * Box that reports whether a point falls inside a 60 unit circle centered 40 units above its local
 * position, and fades out when it is touched.
 */
using UnityEngine;

public class BTBox : MonoBehaviour {
	public BoxController.BoxType _type;

	public void Init(BoxController.BoxType type){
		_type = type;
	}

	public bool CheckClick(Vector2 pos){
		// pos must be given in the same parent space as localPosition.
		Vector2 posCore = (Vector2)transform.localPosition; // Core == center of circle
		posCore.y += 40.0f;

		bool isTouch = Formula.ContainPoint_inCircle(posCore, 60.0f, pos);

		if (isTouch){
			iTween.ColorTo(this.gameObject, Color.clear, 0.2f);

			return true;
		}else{

			return false;
		}
	}

	public Vector2 GetPos(){
		return (Vector2)this.transform.localPosition;
	}


}
