/*
 * Fills a dungeon stage detail popup from PanelParam: the value names the dungeon and the index
 * encodes difficulty and stage. It looks up the stage's boss and shows the boss stats computed at
 * the stage's reinforce level, the reward plus any bonus from purchased boss-reward items, and the
 * banned species. Enter is enabled only for stages up to the current progress. Entering needs a
 * dungeon ticket; without one, Enter opens a diamond popup to refill tickets, which falls back to
 * a not-enough-diamonds message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class PopupDungeonDetail : MonoBehaviour, IPopup
{
	public Text _tTitle;
	public Image _imgBoss;
	public Text _tReinforce;
	public Image _iconAtk;
	public Text _tAtk;
	public Text _tHP;
	public Text _tDefPhysic;
	public Text _tDefMagic;
	public Text _tSkillDesc;
	public Image _iconReward;
	public Text _tReward;
	public Text _tBanMinion;
	public Button _btnEnter;

	private int _numDungeon;
	private int _num;
	private int _currDifficulty;

	void Awake()
	{				
	}
	
	public void GoActive()
	{	
		PanelParam param = GetComponent<PanelParam>();		
		_numDungeon = (int)param.GetParam();
		int paramIndex = param.GetParamIndex();
		// The index packs difficulty in the tens digit and stage in the ones digit; for example,
		// 23 gives _num 3 and _currDifficulty 2. The whole index still keys the dungeon table, the
		// title and the progress check.
		_num = paramIndex % 10;
		_currDifficulty = paramIndex / 10;
		
		BT_DB.DungeonParam dungeonParam = BTDataManager.Instance.GetDungeonParam(_numDungeon, paramIndex);
		BT_DB.MinionParam minionParam = BTDataManager.Instance.GetMinionInfo(dungeonParam.BossIndex);
		_tTitle.text = string.Format("{0} {1} <color=#afe245>({2})</color>", 
			BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", dungeonParam.BossIndex)), 
			paramIndex, 
			BTDataManager.Instance.GetLocalizedString(string.Format("uiDifficulty{0}", _currDifficulty)));
		
		if(minionParam.IsMagicAtk != 0)
			_iconAtk.sprite = BTGameController.Instance.m_spriteProvider._iconAtkMagic;
		else
			_iconAtk.sprite = BTGameController.Instance.m_spriteProvider._iconAtkPhysic;
		
		SpecMinion specMinion = Formula.GetSpec(dungeonParam.BossIndex, dungeonParam.Reinforce);
		
		_tReinforce.text = string.Format("+{0}", dungeonParam.Reinforce);
		_tAtk.text = specMinion.atkNum.GetStringNum();
		_tHP.text = specMinion.hpNum.GetStringNum();
		_tDefPhysic.text = specMinion.defPhysicNum.GetStringNum();
		_tDefMagic.text = specMinion.defMagicNum.GetStringNum();
		_tSkillDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("minion_desc{0}", dungeonParam.BossIndex));
		_imgBoss.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[dungeonParam.BossIndex];
		
		// The reward token is offset from RELIC_FIVE by the dungeon number; for example, dungeon 2
		// uses the token two after it, and that token's icon.
		TOKEN token = TOKEN.RELIC_FIVE + _numDungeon;
		_iconReward.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)token];

		{
			int rewardF = dungeonParam.RewardF;
			int rewardJ = dungeonParam.RewardJ;
			BTDouble reward = new BTDouble(rewardF, rewardJ);

			// The bonus is the reward times the purchase count times 100, then ShiftUnitDown(1).
			// For example, with two purchases the reward is multiplied by 200 before the shift.
			// The bonus appears in green only when at least one item was bought.
			int numBuyShopItem = BTLocalUser.Instance.GetNumBuyShopItem(ShopKindItem.BOSS_REWARD_200);							
			BTDouble add = new BTDouble(reward);
			add.Multiple(numBuyShopItem);
			add.Multiple(100);
			add.ShiftUnitDown(1);
			
			if(numBuyShopItem > 0)
			{
				_tReward.text = string.Format("{0} <color=#68ff40>+ {1}</color>", reward.GetStringNum(), add.GetStringNum());
			}
			else
			{
				_tReward.text = string.Format("{0}", reward.GetStringNum());
			}	
		}

		// The species from Defs picks the localized ban label; any species not listed shows
		// uiNone.
		Defs.SPECIES species = Defs.GetDungeonBan(_numDungeon);		
		switch(species)
		{
		case Defs.SPECIES.HUMAN: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("human"); break;
		case Defs.SPECIES.ELF: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("elf"); break;
		case Defs.SPECIES.ORC: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("orc"); break;
		case Defs.SPECIES.UNDEAD: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("undead"); break;
		default: _tBanMinion.text = BTDataManager.Instance.GetLocalizedString("uiNone"); break;
		}

		int dungeonProgress = BTGameController.Instance.m_dungeonC.GetDungeonProgress(_numDungeon);
		// Progress is compared against the full packed index; for example, progress 23 allows
		// index 21 but not 31.
		if(paramIndex <= dungeonProgress)
		{
			_btnEnter.interactable = true;
		}
		else
		{
			_btnEnter.interactable = false;
		}

		_btnEnter.onClick.RemoveAllListeners();
		// The listener reads _numDungeon, _num and _currDifficulty at click time, so it uses the
		// values from the latest GoActive.
		_btnEnter.onClick.AddListener(() => 
		{
			bool isFull = BTLocalUser.Instance.IsFullToken(TOKEN.DUNGEON_TICKET, 1);
			if(isFull)
			{
				BTGameController.Instance.m_dungeonC.EnterDungeon(_numDungeon, _num, _currDifficulty);
				PopupManager.Instance.CloseLastPopup();
			}
			else
			{
				int dungeonTotalTicketNum = BTLocalUser.Instance.GetDungoneTotalTicketNum();
				// The refill cost is the total ticket count times 20; for example, 5 tickets cost
				// 100 diamonds. The inner callback captures this cost.
				int diaCost = dungeonTotalTicketNum * 20;
				PopupManager.Instance.Show(POPUP.COMMON_DIAMOND, (uint)diaCost, (int)PopupCommonDia.DESC.MAKE_DUNGEON_TICKET_FULL, () => 
				{
					// The diamond check repeats when confirm is pressed. On success, tickets are
					// refilled, diamonds are spent, a UseDia analytics event records the amount
					// and timing, and the top popup closes.
					bool fullDia = BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, diaCost);
					if(fullDia == true)
					{
						BTGameController.Instance.m_dungeonC.MakeDungeonTicketFull();
						BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(diaCost));
						
						string eventName = "UseDia";
						Dictionary<string, object> dic = new Dictionary<string, object>();
						dic.Add("num_dia", diaCost);
						dic.Add("timing", "full_dungeon_tickets");
						Analytics.CustomEvent(eventName, dic);
						
						PopupManager.Instance.CloseLastPopup();
					}
					else
					{
						// Otherwise a confirm-only common popup reports not enough diamonds, with
						// null passed as the action.
						PopupManager.Instance.Show(POPUP.COMMON, (uint)PopupCommon.DESC.NOT_ENOUGH_DIA, (int)PopupCommon.TYPE.ONLY_CONFIRM, null);						
					}
				});
			}
		});
	}

	public void GoActive(UnityAction action)
	{
	}
}
