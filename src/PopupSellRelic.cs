/*
 * Confirms selling a relic. It shows the refund in the token type named by the relic's data, with
 * that token's icon. On click it sells the relic, closes this popup, reloads the relic tables and
 * closes the relic detail popup if it is open.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;

public class PopupSellRelic : MonoBehaviour, IPopup
{
	public Image _imgRune;


	public Text _tSellRune;
	
	public Button _btnSell;
	
	bool _isLoaded;
	
	public PopupSellRelic()
	{
	}
	
	void Awake(){
	}

	public void GoActive()
	{
		PanelParam pp = GetComponent<PanelParam> ();
		uint relicId = pp.GetParam ();

		BTItem item = BTGameController.Instance.m_relicC.GetData (relicId);
		BT_DB.RelicParam dataInfo = BTDataManager.Instance.GetRelicInfo(item._index);
		
		// rune and up hold the base and per-level costs unchanged, while total and sup are the
		// working copies.
		BTDouble rune = new BTDouble(dataInfo.CostF,dataInfo.CostJ);
		BTDouble total = new BTDouble(dataInfo.CostF,dataInfo.CostJ);
		
		BTDouble up = new BTDouble(dataInfo.CostupF, dataInfo.CostupJ);
		BTDouble sup = new BTDouble(dataInfo.CostupF, dataInfo.CostupJ);
		// Each reinforcement level adds sup (after Multiple(i)) plus the base cost to total, and
		// sup is reset from up at the end of each pass. A relic at reinforce 0 sells for the base
		// cost alone.
		for(int i=0; i<item._reinforce.GetValue(); i++){
			sup.Multiple(i);
			total.Add(sup);
			total.Add(rune);
			sup.AssignNumer(up);
		}
		this._tSellRune.text = total.GetStringNum();
		
		TOKEN token = (TOKEN)dataInfo.Token;
		_imgRune.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)token];


		_btnSell.onClick.RemoveAllListeners();
		_btnSell.onClick.AddListener(()=>{
			BTGameController.Instance.m_relicC.SellItem(relicId);
			PopupManager.Instance.CloseLastPopup();
			
			BTGameController.Instance.m_relicC.ReloadMainTableV();
			
			BTGameController.Instance.m_relicC.ReloadInvenList();
			BTGameController.Instance.m_relicC.ReloadInvenTableV();
			
			PopupManager.Instance.ClosePopupIfAlive(POPUP.RELIC_DETAIL);
		});

	}
	
	public void GoActive(UnityEngine.Events.UnityAction action){
		
	}

}
