/*
 * Fills a player panel. Clear shows ground icon 0, no tier, no rating and the user name. Reset
 * reads the ground and rating from m_pvpC.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfo : MonoBehaviour 
{
	public Image _imgGround;
	public Image _imgTier;
	public Text _tName;
	public Text _tRating;
	
	void Awake()
	{
	}

	public void Clear()
	{
		_imgGround.sprite = BTGameController.Instance.m_spriteProvider._iconGround[0];
		_imgTier.color = Color.clear;
		_tRating.text = string.Empty;
		_tName.text = BTLocalUser.Instance.GetUserName();
	}

	public void Reset()
	{
		int ground = BTGameController.Instance.m_pvpC._ground;
		// Any ground above 18 shows icon 18.
		ground = Mathf.Min(ground, 18);
		_imgGround.sprite = BTGameController.Instance.m_spriteProvider._iconGround[ground];

		int tier;
		// Ground 0 hides the tier image. Above that, tiers cycle every three grounds: 1 gives tier
		// 0, 2 gives 1, 3 gives 2, and 4 gives 0 again.
		if(ground == 0)
		{
			tier = 0;
			_imgTier.color = Color.clear;
		}
		else
		{
			int val = Mathf.Max(ground - 1, 0);
			tier = val % 3;
			_imgTier.color = Color.white;
			_imgTier.sprite = BTGameController.Instance.m_spriteProvider._iconTier[tier];
		}

		_tRating.text = string.Format("{0}", BTGameController.Instance.m_pvpC._rating);
		_tName.text = BTLocalUser.Instance.GetUserName();
	}
}
