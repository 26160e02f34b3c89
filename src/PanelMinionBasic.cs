/*
 * Fills a minion's frame, name line and role description from the owner panel's PanelParam. A
 * parameter of 0 previews a table entry chosen by the parameter index, with the revolution toggle
 * hidden. Any other value is an item id in the deck controller, and the toggle shows only if that
 * minion has a revolution entry. Both paths build the same text from localized keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMinionBasic : MonoBehaviour
{
	/// <summary>
	/// This object must carry a PanelParam, which RefreshDisplay reads on every call.
	/// </summary>
	public GameObject _owerPanel;	
	public FrameMinion _frameMinion;
	public Text _tName;
	public Text _tDecs;
	public Toggle _toggleRevolution;
	
	void Awake()
	{
		
	}
	
	public void RefreshDisplay()
	{
		PanelParam ownerParam = _owerPanel.GetComponent<PanelParam>();
		uint pram = ownerParam.GetParam();
		// Zero takes the table-preview path, which returns early; any nonzero value falls through
		// to the deck lookup.
		if(pram == 0)
		{
			int index = ownerParam.GetParamIndex();
			BT_DB.MinionParam minion = BTDataManager.Instance.GetMinionInfo(index);
			// A temporary data object is built from the table entry's rank so the display code can
			// read an index, reinforce value and level.
			BTMinionData dt = new BTMinionData(0, index, minion.Rank, 0, 0,false);
			_toggleRevolution.gameObject.SetActive(false);
			
			_frameMinion.Reset(dt._index, dt._reinforce.GetValue(), true);
			
			BT_DB.MinionParam m = BTDataManager.Instance.GetMinionInfo(dt._index);
			string sSpeciesBasic;
			// Species codes 0 to 3 map to the four species keys, and any other code falls back to
			// the none key.
			switch(m.Species)
			{
			case 0:
				sSpeciesBasic = BTDataManager.Instance.GetLocalizedString("human");
				break;
			case 1:
				sSpeciesBasic = BTDataManager.Instance.GetLocalizedString("elf"); 
				break;
			case 2:
				sSpeciesBasic = BTDataManager.Instance.GetLocalizedString("orc");
				break;
			case 3:
				sSpeciesBasic = BTDataManager.Instance.GetLocalizedString("undead");
				break;
			default:
				sSpeciesBasic = BTDataManager.Instance.GetLocalizedString("none");
				break;
			}

			_tName.text = string.Format("{0} ({1}) <color=#E2C39CFF>Lv.{2}</color> ",BTDataManager.Instance.GetLocalizedString(string.Format("m{0}",dt._index)) ,
																	   		sSpeciesBasic,
																            dt._level);
			
			string sWorkTypeBasic = BTDataManager.Instance.GetLocalizedString("melee_physic_atk");
			// A HasAtk of 0 means healer whatever the other flags are; otherwise IsRanger and
			// IsMagicAtk together pick one of four attack keys.
			if(m.HasAtk == 0)
			{
				sWorkTypeBasic = BTDataManager.Instance.GetLocalizedString("healing_magic");
			}else
			{
				if(m.IsRanger == 0)//근딜러
				{
					if(m.IsMagicAtk == 0)//물리딜
					{
						sWorkTypeBasic = BTDataManager.Instance.GetLocalizedString("melee_physic_atk");
					}else // 마법 딜러
					{
						sWorkTypeBasic = BTDataManager.Instance.GetLocalizedString("melee_magic_atk");
					}
				}else //원딜러
				{
					if(m.IsMagicAtk == 0)//물리딜
					{
						sWorkTypeBasic = BTDataManager.Instance.GetLocalizedString("ranger_physic_atk");
					}else // 마법 딜러
					{
						sWorkTypeBasic = BTDataManager.Instance.GetLocalizedString("ranger_magic_atk");
					}
				}
			}
			
			// The description is the role label, a period, then the localized minion_desc text for
			// this index, for example minion_desc12 for index 12.
			_tDecs.text = string.Format("{0}. {1}",sWorkTypeBasic, BTDataManager.Instance.GetLocalizedString(string.Format("minion_desc{0}",dt._index)));
			_frameMinion.Reset(dt._index, dt._reinforce.GetValue(), true);
			return;
		}
		
		// The id must refer to a minion item, because the as-cast yields null for any other item
		// type.
		BTItem item = BTGameController.Instance.m_myDeckC.GetData(pram);
		BTMinionData data = item as BTMinionData;
		
		// The revolution toggle is shown only when the revolution table has an entry for this
		// minion's index.
		BT_DB.RevParam rev = BTDataManager.Instance.GetRevolutionMinionInfo(data._index);
		if(rev != null)
		{
			_toggleRevolution.gameObject.SetActive(true);
		}else
		{
			_toggleRevolution.gameObject.SetActive(false);
		}
		
		_frameMinion.Reset(data._index, data._reinforce.GetValue(), true);
				
		BT_DB.MinionParam minionInfo = BTDataManager.Instance.GetMinionInfo(data._index);

		string sSpecies;
		switch(minionInfo.Species)
		{
		case 0:
			sSpecies = BTDataManager.Instance.GetLocalizedString("human");
			break;
		case 1:
			sSpecies = BTDataManager.Instance.GetLocalizedString("elf"); 
			break;
		case 2:
			sSpecies = BTDataManager.Instance.GetLocalizedString("orc");
			break;
		case 3:
			sSpecies = BTDataManager.Instance.GetLocalizedString("undead");
			break;
		default:
			sSpecies = BTDataManager.Instance.GetLocalizedString("none");
			break;
		}
		
		// For example, index 12, species 1 and level 5 give the localized text for m12, the elf
		// label in brackets, then Lv.5 inside the tinted color tag.
		_tName.text = string.Format("{0} ({1}) <color=#E2C39CFF>Lv.{2}</color> ",BTDataManager.Instance.GetLocalizedString(string.Format("m{0}",data._index)) ,
																	   		sSpecies,
																            data._level);
		
		// This is the same role rule as the preview path, tested in the opposite order: a nonzero
		// HasAtk picks one of the four attack keys, and zero picks healing.
		string sWorkType = BTDataManager.Instance.GetLocalizedString("melee_physic_atk");
		if(minionInfo.HasAtk != 0)
		{
			if(minionInfo.IsRanger == 0)//근딜러
			{
				if(minionInfo.IsMagicAtk == 0)//물리딜
				{
					sWorkType = BTDataManager.Instance.GetLocalizedString("melee_physic_atk");
				}else // 마법 딜러
				{
					sWorkType = BTDataManager.Instance.GetLocalizedString("melee_magic_atk");
				}
			}else //원딜러
			{
				if(minionInfo.IsMagicAtk == 0)//물리딜
				{
					sWorkType = BTDataManager.Instance.GetLocalizedString("ranger_physic_atk");
				}else // 마법 딜러
				{
					sWorkType = BTDataManager.Instance.GetLocalizedString("ranger_magic_atk");
				}
			}
		}else
		{
			sWorkType = BTDataManager.Instance.GetLocalizedString("healing_magic");
		}
		
		_tDecs.text = string.Format("{0}. {1}",sWorkType, BTDataManager.Instance.GetLocalizedString(string.Format("minion_desc{0}",data._index)));
		_frameMinion.Reset(data._index, data._reinforce.GetValue(), true);
	}
}
