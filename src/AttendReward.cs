/*
 * Hooks up this object's Button: a click starts the attend-reward timer, claims the daily reward
 * at a point offset from the main camera, then hides this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttendReward : MonoBehaviour
{
	void Start () {
		Button button = this.GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener ( () => 
		{		
			BTGameController.Instance.m_boxC.StartRewardAttendTimer();

	        DraggableCamera dc = Camera.main.GetComponent<DraggableCamera>();

            float w = dc.m_targetWidth;	
            float h = dc.m_targetHeight;	
            Vector3 ww = Camera.main.transform.position;		
            // Offset is 41% of the target width right and 25% of the height up, e.g. camera at
            // (0,0) with 10 by 6 gives (4.1, 1.5).
            float wx = ww.x + w * 0.41f;	
            float wy = ww.y + h * 0.25f;

			BTGameController.Instance.m_boxC.ClickDailyDiaReward(new Vector2(wx, wy));
		    
			this.gameObject.SetActive(false);
	    });
	}
}
