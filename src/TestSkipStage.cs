/*
 * Each click on this object's Button passes _skipNum to BTGameController.Test_SkipStage, replacing
 * earlier runtime listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSkipStage : MonoBehaviour {

	public int _skipNum;
	// Use this for initialization
	void Start () {
		Button btn = GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>{
			BTGameController.Instance.Test_SkipStage(_skipNum);
		});
	}
}
