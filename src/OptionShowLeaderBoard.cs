/*
 * Makes the Button on this same object open the leaderboard through the game-services manager when
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionShowLeaderBoard : MonoBehaviour
{
	void Start()
	{
		Button b = this.GetComponent (typeof(Button)) as Button;
		
		b.onClick.RemoveAllListeners();
		b.onClick.AddListener(()=>{
			BTPlayGameManager.Instance.ShowLeaderBoard();
		});
	}
}
