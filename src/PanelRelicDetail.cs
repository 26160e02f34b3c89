/*
 * Fills a relic detail panel in one of three modes, chosen from the owning popup's PanelParam. A
 * param id of 0 gives a shop preview, an owned relic with index -1 gives a quick-equip view, and
 * any other owned relic gives a view with Change and Move buttons. RefreshDisplay builds its Frame
 * Relic icons once. Each call then resets button visibility, writes the effect text, rebinds
 * button listeners and shows either the relic in the same gear slot or the relics this one can
 * feed into. InteractiveUpgrade gives the upgrade button its cost state and runs from
 * RefreshDisplay for owned relics.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PanelRelicDetail : MonoBehaviour
{
	/// <summary>
	/// Owning popup: its PanelParam supplies the id and index read on every refresh, and its
	/// RefreshDisplayAll runs after an upgrade.
	/// </summary>
	public PopupRelicDetail _owerPanel;

	public Button _btnMoveToInven;
	public Button _btnSell;
	public Button _btnChange;
	public Button _btnEquip;
	public Button _btnUpgrade;
	/// <summary>
	/// Separate from _btnUpgrade: this one receives the max or cost state from InteractiveUpgrade,
	/// while _btnUpgrade carries the click listener.
	/// </summary>
	public ButtonRelic _btnUpgradeRelic;

	public Text _tBtnSell;
	public Text _tTitle;
	public Text _tSkillDesc0;

	public GameObject _currRelicPanelGO;
	public Text _currRelicName;
	public Text _currRelicDesc;

	public GameObject _goRevList;

	public Image _imgRelicCurrentEquip;
	/// <summary>
	/// RefreshDisplay parents one frame under each of the first seven entries, so this array needs
	/// at least seven slots.
	/// </summary>
	public Image[] _listRevImg;
	public Animator m_fxUpgrade;

	/// <summary>
	/// Id of the owned relic on display; the Equip, Sell and Upgrade listeners read this field when
	/// clicked, so they act on the relic from the latest refresh.
	/// </summary>
	uint _relicId;
	
	/// <summary>
	/// Set once the frames exist, so later refreshes reuse them instead of adding more children.
	/// </summary>
	bool _isLoaded;
	
	Defs.GEAR_INDEX _gearIndex;

	bool _isForShop;
	int _indexForShop;

	FrameRelic _currFrameRelic;
	/// <summary>
	/// Seven frames, index-aligned with _listRevImg and used only in shop mode.
	/// </summary>
	FrameRelic[] _frameRevOringins;

	void Awake()
	{
	}
	
	public void RefreshDisplay()
	{
		// First call only: one frame for the current-slot relic and seven for the reverse list,
		// each stretched to fill its parent image with anchors 0..1 and zero offsets.
		if( _isLoaded == false )
		{
			GameObject go = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			go.transform.SetParent(_imgRelicCurrentEquip.transform);
			go.transform.localScale = new Vector3( 1f, 1f, 1f );
			
			var iconGo = go.GetComponent<Image>();
			iconGo.rectTransform.anchorMin = new Vector2(0, 0);
			iconGo.rectTransform.anchorMax = new Vector2(1, 1);
			iconGo.rectTransform.offsetMin = new Vector2(0, 0);
			iconGo.rectTransform.offsetMax = new Vector2(0, 0);
			
			_currFrameRelic = go.GetComponent<FrameRelic>();

			_frameRevOringins = new FrameRelic[7];

			for( int i = 0; i < 7; i ++ )
			{
				GameObject goo = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
				goo.transform.SetParent(_listRevImg[i].transform);
				goo.transform.localScale = new Vector3( 1f, 1f, 1f );
				
				var iconGoo = goo.GetComponent<Image>();
				iconGoo.rectTransform.anchorMin = new Vector2(0, 0);
				iconGoo.rectTransform.anchorMax = new Vector2(1, 1);
				iconGoo.rectTransform.offsetMin = new Vector2(0, 0);
				iconGoo.rectTransform.offsetMax = new Vector2(0, 0);

				_frameRevOringins[i] = goo.GetComponent<FrameRelic>();
			}

			_isLoaded = true;
		}

		// Reset on every call because the same panel serves both shop and owned relics; reinforce
		// stays 0 in shop mode, so the preview shows the base effect.
		_isForShop = false;
		int reinforce = 0;
		BT_DB.RelicParam prmItem = null;

		PanelParam prm = _owerPanel.GetComponent<PanelParam>();
		uint id = prm.GetParam();
		if( id == 0 ) // shop default
		{
			_isForShop = true;
		}
		// In shop mode this index selects the relic info row; for an owned relic, -1 marks the
		// quick-equip case.
		_indexForShop = prm.GetParamIndex();

		bool isQuickEquip = false;
		if( _isForShop == false && _indexForShop == -1 )
		{
			isQuickEquip = true;
		}
		
		// Every button is turned on first and each branch then hides the ones that do not apply,
		// so no visibility carries over from the previous mode.
		_btnMoveToInven.gameObject.SetActive(true);
		_btnSell.gameObject.SetActive(true);
		_btnChange.gameObject.SetActive(true);
		_btnEquip.gameObject.SetActive(true);
		
		_btnUpgrade.gameObject.SetActive(true);

		if( _isForShop )
		{
			prmItem = BTDataManager.Instance.GetRelicInfo( _indexForShop );
			_gearIndex = (Defs.GEAR_INDEX)prmItem.GearIndex;
			
			string desc = BTDataManager.Instance.GetLocalizedString( string.Format("re{0}", prmItem.Effect) );
			int effectValue = prmItem.EffectV;
			int effectUp = prmItem.EffectUp;
			// The effect at a reinforce level is EffectV plus EffectUp per level: EffectV 10 and
			// EffectUp 2 at level 3 give 16. Here reinforce is 0, so the value stays 10 before
			// GetDisplayEffectValue formats it.
			effectValue += effectUp * reinforce;
			
			string strEffect = string.Format( "<color=#DDA65FFF>{0}:</color> {1}%", desc, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)prmItem.Effect, effectValue) );
			_tSkillDesc0.text = strEffect;

			_btnMoveToInven.gameObject.SetActive(false);
			_btnSell.gameObject.SetActive(false);
			_btnChange.gameObject.SetActive(false);
			_btnEquip.gameObject.SetActive(false);

			_btnUpgrade.gameObject.SetActive(false);

			// Current Relic Display
			BTGearRelic gearRelic = BTLocalUser.Instance._gearRelics[(int)_gearIndex];
			
			// The player's gear slot with the same GearIndex drives the comparison block. An
			// equipped slot shows that relic with its own reinforce-scaled effect; locked and
			// empty slots hide the panel and show a message instead.
			if(gearRelic._statusGear == STATUS_GEAR.EQUIPED)
			{
				_currRelicPanelGO.SetActive(true);
				
				uint equipedId = gearRelic._idRelic;
				BTItem itemCrr = BTGameController.Instance.m_relicC.GetData(equipedId);
				
				_currFrameRelic.Reset(itemCrr._index, itemCrr._reinforce.GetValue(), true, null);
				
				_currRelicName.text = string.Format("{0} <color=#5FF34BFF>{1}</color>", BTDataManager.Instance.GetLocalizedString( string.Format("r{0}", itemCrr._index)) ,BTDataManager.Instance.GetLocalizedString( "uiEquiping" ));
				
				BT_DB.RelicParam prmItemCrr = BTDataManager.Instance.GetRelicInfo( itemCrr._index );
				string rDescCrr = BTDataManager.Instance.GetLocalizedString( string.Format("re{0}", prmItemCrr.Effect) );
				int efandveCrr = prmItemCrr.EffectV;
				int efandupCrr = prmItemCrr.EffectUp;
				
				efandveCrr += efandupCrr * itemCrr._reinforce.GetValue();
				
				string strEffectCrr = string.Format( "<color=#DDA65FFF>{0}:</color> {1}%", rDescCrr, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)prmItemCrr.Effect, efandveCrr) );
				_currRelicDesc.text = strEffectCrr;
			}
			else if( gearRelic._statusGear == STATUS_GEAR.LOCKED )
			{
				_currRelicPanelGO.SetActive(false);
				_currFrameRelic.Hide();
				_currRelicName.text = BTDataManager.Instance.GetLocalizedString( "uiLockedRelicSlot" );
				_currRelicDesc.text = string.Empty;
			}
			else
			{
				_currRelicPanelGO.SetActive(false);
				_currFrameRelic.Hide();
				_currRelicName.text = BTDataManager.Instance.GetLocalizedString( "uiNoneCurrentRelic" );
				_currRelicDesc.text = string.Empty;
			}
		}
		else
		{
			BTRelicData irdt = null;
			// Here the param id is an owned relic id; the item is cast to BTRelicData to read its
			// reinforce level, which scales both the effect text and the upgrade cost.
			BTItem item = BTGameController.Instance.m_relicC.GetData( id );
			irdt = item as BTRelicData;
			
			reinforce = irdt._reinforce.GetValue();
			
			_relicId = id;
			
			// Gives _btnUpgradeRelic its max or cost state for this relic's current level.
			InteractiveUpgrade( irdt );
			
			_btnUpgrade.gameObject.SetActive(true);
			
			prmItem = BTDataManager.Instance.GetRelicInfo( item._index );
			_gearIndex = (Defs.GEAR_INDEX)prmItem.GearIndex;
			
			string desc = BTDataManager.Instance.GetLocalizedString( string.Format("re{0}", prmItem.Effect) );
			int effectValue = prmItem.EffectV;
			int effectUp = prmItem.EffectUp;
			effectValue += effectUp * reinforce;
			
			string strEffect = string.Format( "<color=#DDA65FFF>{0}:</color> {1}%", desc, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)prmItem.Effect, effectValue) );
			_tSkillDesc0.text = strEffect;
			
			// Quick-equip offers only Equip and shows what currently sits in the target slot, for
			// comparison.
			if( isQuickEquip )
			{
				// Change and Move button off
				_btnEquip.gameObject.SetActive(true);
				_btnChange.gameObject.SetActive(false);
				_btnMoveToInven.gameObject.SetActive(false);

				// Listeners are cleared before adding because RefreshDisplay runs repeatedly on
				// the same buttons; otherwise each refresh would stack one more handler.
				_btnEquip.onClick.RemoveAllListeners();
				_btnEquip.onClick.AddListener(() => 
				                                       {
					// The save runs whether or not the move succeeded; the popup closes only on
					// success.
					bool ret = BTGameController.Instance.m_relicC.MoveRelicToDeck(_relicId);
					BTLocalUser.Instance.SaveMB();
					
					if( ret == true )
					{
						PopupManager.Instance.CloseLastPopup();
					}
				} );

				// Current Relic Display
				BTGearRelic gearRelic = BTLocalUser.Instance._gearRelics[(int)_gearIndex];
				
				if(gearRelic._statusGear == STATUS_GEAR.EQUIPED)
				{
					_currRelicPanelGO.SetActive(true);
					
					uint equipedId = gearRelic._idRelic;
					BTItem itemCrr = BTGameController.Instance.m_relicC.GetData(equipedId);
					
					_currFrameRelic.Reset(itemCrr._index, itemCrr._reinforce.GetValue(), true, null);
					
					_currRelicName.text = string.Format("{0} <color=#5FF34BFF>{1}</color>", BTDataManager.Instance.GetLocalizedString( string.Format("r{0}", itemCrr._index)) ,BTDataManager.Instance.GetLocalizedString( "uiEquiping" ));
					
					BT_DB.RelicParam prmItemCrr = BTDataManager.Instance.GetRelicInfo( itemCrr._index );
					string rDescCrr = BTDataManager.Instance.GetLocalizedString( string.Format("re{0}", prmItemCrr.Effect) );
					int efandveCrr = prmItemCrr.EffectV;
					int efandupCrr = prmItemCrr.EffectUp;

					efandveCrr += efandupCrr * itemCrr._reinforce.GetValue();

					string strEffectCrr = string.Format( "<color=#DDA65FFF>{0}:</color> {1}%", rDescCrr, BTGameController.Instance.m_relicC.GetDisplayEffectValue((Defs.RELIC_EFFECT)prmItemCrr.Effect, efandveCrr) );
					_currRelicDesc.text = strEffectCrr;
				}
				else if( gearRelic._statusGear == STATUS_GEAR.LOCKED )
				{
					_currRelicPanelGO.SetActive(false);
					_currFrameRelic.Hide();
					_currRelicName.text = BTDataManager.Instance.GetLocalizedString( "uiLockedRelicSlot" );
					_currRelicDesc.text = string.Empty;
				}
				else
				{
					_currRelicPanelGO.SetActive(false);
					_currFrameRelic.Hide();
					_currRelicName.text = BTDataManager.Instance.GetLocalizedString( "uiNoneCurrentRelic" );
					_currRelicDesc.text = string.Empty;
				}
			}
			else
			{
				// always off here..
				_currRelicPanelGO.SetActive(false);

				// Change and Move button on
				_btnEquip.gameObject.SetActive(false);
				_btnChange.gameObject.SetActive(true);
				_btnMoveToInven.gameObject.SetActive(true);
				
				// Change
				_btnChange.onClick.RemoveAllListeners();
				_btnChange.onClick.AddListener(() => 
				                                       {
					// prmItem is captured from this refresh, so the popup gets this relic's gear
					// index along with its id.
					PopupManager.Instance.Show( POPUP.RELIC_SLOT_CHANGE, _relicId, prmItem.GearIndex );
				} );
				
				// MoveToInven		
				_btnMoveToInven.onClick.RemoveAllListeners();
				_btnMoveToInven.onClick.AddListener(() => 
				                                                        {
					// Moves by gear slot rather than by relic id, using the _gearIndex set during
					// this refresh.
					BTGameController.Instance.m_relicC.MoveRelicToInven(_gearIndex);
					
					PopupManager.Instance.CloseLastPopup();
				} );
			}
			
			// Sell
			_btnSell.onClick.RemoveAllListeners();
			_btnSell.onClick.AddListener(() => 
			                                       {
				PopupManager.Instance.Show( POPUP.SELL_RELIC, _relicId, 0 );
			} );
			
			_btnUpgrade.onClick.RemoveAllListeners();
			_btnUpgrade.onClick.AddListener(() => 
			                                         {
				BTGameController.Instance.m_relicC.UpgradeItem(_relicId);
				_owerPanel.RefreshDisplayAll();
				
				// Turned on only after RefreshDisplayAll, because each RefreshDisplay pass ends
				// with the effect switched off.
				m_fxUpgrade.gameObject.SetActive( true );
				m_fxUpgrade.SetTrigger( "upgrade" );
			} );
		}

		// Hidden on every refresh, so the upgrade animation appears only when the upgrade listener
		// turns it on.
		m_fxUpgrade.gameObject.SetActive( false );
		
		if( _isForShop )
		{		
			// Relics that list this one as a revolution material; a null result hides the whole
			// list.
			List<int> revRanks = BTDataManager.Instance.GetListRevRelicIndex_ForMaterial( prmItem.Index );
			
			if(revRanks == null)
			{
				_goRevList.SetActive(false);
			}
			else
			{
				_goRevList.SetActive(true);
				
				// All seven frames start hidden, then one is shown per listed index, in order;
				// entries past the seventh are dropped.
				_frameRevOringins[0].gameObject.SetActive(false);
				_frameRevOringins[1].gameObject.SetActive(false);
				_frameRevOringins[2].gameObject.SetActive(false);
				_frameRevOringins[3].gameObject.SetActive(false);
				_frameRevOringins[4].gameObject.SetActive(false);
				_frameRevOringins[5].gameObject.SetActive(false);
				_frameRevOringins[6].gameObject.SetActive(false);
				
				bool isFind = false;
				int count = 0;
				foreach(int rRank in revRanks)
				{
					if(count >= 7)
					{
						break;
					}
					
					_frameRevOringins[count].gameObject.SetActive(true);
					
					// HasRelicIndex's result is passed as the third Reset argument; either way a
					// click opens the spec popup for that index.
					isFind = BTGameController.Instance.m_relicC.HasRelicIndex( rRank );
					if(isFind)
					{
						// Copied to a per-iteration local so each click handler opens its own
						// index.
						int specIndex = rRank;
						_frameRevOringins[count].Reset(rRank, 0, true, () =>
						                                                    {
							PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, specIndex );
						});
					}
					else
					{
						int specIndex = rRank;
						_frameRevOringins[count].Reset(rRank, 0, false, () =>
						                                                    {
							PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, specIndex );
						});
					}
					
					count++;
				}
			}
		}
		else
		{
			// Owned relics never show the reverse list.
			_goRevList.SetActive(false);
		}
	}

	public void InteractiveUpgrade( BTRelicData rd )
	{
		// Level 20 is the cap: at reinforce 20, 20+1 > 20 puts the button into its max state and
		// skips the cost lookup, while at 19 the cost is still computed.
		if((rd._reinforce.GetValue() + 1) > 20)
		{
			_btnUpgradeRelic.ResetMax();
			return;
		}
		
		BT_DB.RelicParam prmItem = BTDataManager.Instance.GetRelicInfo(rd._index);

		bool isFull = false;
		// The next level's cost starts from the CostF/CostJ pair, and the CostupF/CostupJ step
		// goes through Multiple with the current reinforce level before being added, so the cost
		// grows with each level.
		BTDouble cost = new BTDouble( prmItem.CostF, prmItem.CostJ );
		BTDouble costUp = new BTDouble( prmItem.CostupF, prmItem.CostupJ );
		costUp.Multiple(rd._reinforce.GetValue());
		cost.Add(costUp);

		TOKEN token = (TOKEN)prmItem.Token;
		// Checked against the player's balance of the relic's own token type; the result and the
		// cost go to the upgrade button.
		isFull = BTLocalUser.Instance.IsFullToken(token, cost);
		
		_btnUpgradeRelic.Reset(isFull, token, cost);
	}
}
