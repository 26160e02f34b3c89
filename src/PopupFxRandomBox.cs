/*
 * A random box effect popup: the PanelParam value picks a relic, whose icon and localized key r{n}
 * are shown. The relic's rank icon is also shown when the relic table returns an entry. The index
 * picks the shop item icon, and then the rev animation plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFxRandomBox : MonoBehaviour, IPopup
{
	public Animator _aniFx;
	public Image _imgRelicFrame;
	public Image _imgShopItem;
	public Text _tDesc;
	public Image _imgRank;

	void Awake()
	{
	}
	
	public void GoActive()
	{
		PanelParam param = GetComponent<PanelParam>();
		int paramType = (int)param.GetParam();		
		BT_DB.RelicParam dbRelic = BTDataManager.Instance.GetRelicInfo(paramType);
		// The rank sprite is replaced only when the lookup returns an entry; otherwise the
		// previous sprite stays.
		if(dbRelic != null)
			_imgRank.sprite = BTGameController.Instance.m_spriteProvider._iconRanks[dbRelic.Rank];

		int paramIndex = param.GetParamIndex();
		_imgRelicFrame.sprite = BTGameController.Instance.m_spriteProvider._iconRelics[paramType];		
		_imgShopItem.sprite = BTGameController.Instance.m_spriteProvider._iconShop[paramIndex];				
		_tDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("r{0}", paramType));
		_aniFx.SetTrigger("rev");
	}

	public void GoActive(UnityEngine.Events.UnityAction action)
	{
	}
}
