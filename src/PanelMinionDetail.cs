/*
 * Shows one minion's stats, relic bonuses and reinforce and medal-withdraw controls inside the
 * owning PopupMinionDetail. Start wires each button once, and the handlers read _minionID and _md
 * when clicked, so they act on whatever RefreshDisplay last loaded. RefreshDisplay takes an item
 * id from the popup's PanelParam, or a catalogue index when the id is 0, and builds _md from the
 * deck or from table data. It then fills the stat texts, the three reinforce cost buttons and, for
 * catalogue views only, the evolution list. ChangedTokenNum repeats the cost and button-state
 * logic against the same _md and does nothing until RefreshDisplay has set it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelMinionDetail : MonoBehaviour
{
	/// <summary>
	/// Owning popup: its PanelParam supplies what to show, and its RefreshDisplayAll redraws
	/// everything after a reinforce or withdraw.
	/// </summary>
	public PopupMinionDetail _owerPopup;
	public GameObject _btns;
	public Button _btnSell;
	public Button _btnMove;
	public Text _tuiBtnMove;

	public Button _btnShowInforce;
	public Button _btnInforce1;
	public Button _btnInforce10;
	public Button _btnInforce100;
	public Text _tCostReinforce1;
	public Text _tCostReinforce10;
	public Text _tCostReinforce100;

	public Button _btnWithDrawMedal;

	public Text _tHp;
	public Text _tAtk;
	public Text _tDefPhysic;
	public Text _tDefMagic;
	public Text _tSpeed;
	public Text _tReach;
	public Text _tAtkDelay;
	public Text _tRecallTime;

	public GameObject _goRevList;
	public Image[] _listRevImg;


	public GameObject _panelReinforce;


	/// <summary>
	/// Minion being shown; set only in RefreshDisplay and null before the first call, which
	/// ChangedTokenNum checks.
	/// </summary>
	BTMinionData _md;
	/// <summary>
	/// Deck item id of the shown minion; 0 means a catalogue view with no owned item, which hides
	/// the action buttons and selects base stats instead of relic-affected ones.
	/// </summary>
	uint _minionID;

	/// <summary>
	/// Guards the one-time creation of the seven evolution frames in RefreshDisplay.
	/// </summary>
	bool _isLoaded = false;

	/// <summary>
	/// One FrameMinion per slot in _listRevImg, created once and reused on every refresh.
	/// </summary>
	FrameMinion[] _frameRevOringins;

	void Awake(){
	}

	// Use this for initialization
	void Start ()
	{
		// Clearing runtime listeners first keeps the handler added here from stacking on earlier
		// ones.
		_btnSell.onClick.RemoveAllListeners ();
		_btnSell.onClick.AddListener (() => {
			// The sell popup gets the id current at click time, not the one seen when Start ran.
			PopupManager.Instance.Show(POPUP.SELL_MINION, _minionID,0);
		});

		_btnMove.onClick.RemoveAllListeners ();
		_btnMove.onClick.AddListener (delegate {

			BTGameController.Instance.m_myDeckC.MoveItemDeck(_minionID);

		});

		_btnShowInforce.onClick.RemoveAllListeners ();
		// Opening the reinforce panel also hides the popup's reinforce arrow.
		_btnShowInforce.onClick.AddListener (() => {
			_panelReinforce.SetActive(true);
			_owerPopup.UnactiveArrowReinforce();
		});

		_btnInforce1.onClick.RemoveAllListeners ();
		_btnInforce1.onClick.AddListener (() => {
			InforceUp(_minionID,1);
		});

		_btnInforce10.onClick.RemoveAllListeners ();
		_btnInforce10.onClick.AddListener (() => {
			InforceUp(_minionID,10);
		});

		_btnInforce100.onClick.RemoveAllListeners ();
		_btnInforce100.onClick.AddListener (() => {
			InforceUp(_minionID,100);
		});

		_btnWithDrawMedal.onClick.RemoveAllListeners ();
		_btnWithDrawMedal.onClick.AddListener (() => {
			// Withdraw is refused with common message 60 when the minion was never reinforced and
			// message 0 when fewer than 100 diamonds are held; otherwise a confirmation popup runs
			// the callback below.
			int lastReinforce = _md._reinforce.GetValue();
			if(lastReinforce < 1){
				PopupManager.Instance.Show(POPUP.COMMON,0,60);//강화된 적이 없는 병사입니다.
				return;
			}else if(BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND,100) == false){
				PopupManager.Instance.Show(POPUP.COMMON,0,0);//강화되돌리기 위해서는 다이아 100개가 소요됩니다.
				return;
			}
			PopupManager.Instance.Show(POPUP.WITHDRAW_MINION,_minionID,0,() => 
			                           {
				// On confirmation the medal withdraw is applied, the confirmation is closed, the
				// popup redrawn, then 100 diamonds are spent and logged.
				BTGameController.Instance.m_myDeckC.WithdrawMedal(_minionID);
				
				PopupManager.Instance.CloseLastPopup();
				_owerPopup.RefreshDisplayAll(false);
				BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND,new BTDouble(100));


				UnityEngine.Analytics.Analytics.CustomEvent("UseDia", new Dictionary<string, object>
				                                             {
					{"num_dia",100},
					{"timing","withdraw_medal"}
				});


			});
		});

		// Registers this object for medal token display updates.
		BTLocalUser.Instance.RegistDisplayToken(TOKEN.MEDAL,this.gameObject);
	}

	/// <summary>
	/// Adds `add` reinforce levels through the deck controller, then redraws the popup; while the
	/// first-reinforce tutorial is not done it also shows that tutorial after 0.01 and passes true
	/// to RefreshDisplayAll.
	/// </summary>
	void InforceUp(uint mid, int add){
		BTGameController.Instance.m_myDeckC.InforceMinionDeck(mid,add);
		bool firstDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_PRESS_MINION_REINFORCE);
		if(firstDone == false){//강화 처음버튼 누르는 튜토리얼
			BTGameController.Instance.m_tutoC.ShowTutorial(TUTORIAL_INDEX.FIRST_PRESS_MINION_REINFORCE,0.01f);
			_owerPopup.RefreshDisplayAll(true);
		}else{
			_owerPopup.RefreshDisplayAll(false);
		}
	}

	public void ShowInit(){
		// Each showing starts with the reinforce panel closed until _btnShowInforce opens it.
		_panelReinforce.SetActive(false);
	}

	public void RefreshDisplay(){
		PanelParam pp = _owerPopup.GetComponent<PanelParam>();
		uint itemId = pp.GetParam();

		// Needs at least seven entries in _listRevImg; frames are parented under them only once.
		if(_isLoaded == false){
			_frameRevOringins = new FrameMinion[7];
			for(int i = 0 ; i < 7; i++){
				GameObject frameMinion = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
				frameMinion.transform.SetParent(_listRevImg[i].transform);
				frameMinion.transform.localScale = new Vector3(1f, 1f, 1f);
				Image image = frameMinion.GetComponent<Image>();
				
				// Full anchors with zero offsets stretch the frame to fill its slot image.
				image.rectTransform.anchorMin = new Vector2(0, 0);
				image.rectTransform.anchorMax = new Vector2(1, 1);
				image.rectTransform.offsetMin = new Vector2(0, 0);
				image.rectTransform.offsetMax = new Vector2(0, 0);
				
				_frameRevOringins[i] = frameMinion.GetComponent<FrameMinion>();
			}
			_isLoaded = true;
		}

		// Catalogue case: GetParamIndex casts the stored object to int, and a temporary
		// BTMinionData is built from that index and its table rank with zeroed remaining values.
		if(itemId == 0){
			_minionID = 0;
			_btns.SetActive(false);
			int minionIndex = pp.GetParamIndex();

			BT_DB.MinionParam minParam = BTDataManager.Instance.GetMinionInfo((int)minionIndex);
			_md = new BTMinionData(0, minionIndex, minParam.Rank, 0, 0, false);
			
		}else{
			_btns.SetActive(true);
			BTItem item = BTGameController.Instance.m_myDeckC.GetData(itemId);	
			
			// Owned case: the deck item is cast with `as`, and its _isOnDeck flag picks the move
			// button's label.
			_md = item as BTMinionData;
			_minionID = itemId;


			if(item._isOnDeck == true){
				_tuiBtnMove.text = BTDataManager.Instance.GetLocalizedString("uiMoveBarrack");//"막사로 보내기";
			}else{
				_tuiBtnMove.text = BTDataManager.Instance.GetLocalizedString("uiMoveDeckMinion");//"덱으로 보내기";
			}
		}
		
		BT_DB.MinionParam mp = BTDataManager.Instance.GetMinionInfo(_md._index);

		SpecMinion spec;
		bool isRanger = mp.IsRanger != 0 ? true : false;

		// Catalogue views show base stats, owned minions stats with relic effects applied; the
		// relic percentages below are shown in both cases.
		if(_minionID == 0){
			spec = Formula.GetSpecOrigin ( _md._index, _md._reinforce.GetValue(), _md._level);
		}else{
			spec = Formula.GetSpecRelicEffected ( _md._index, _md._reinforce.GetValue(), _md._level, (Defs.SPECIES)mp.Species, isRanger);
		}
		int effHP = BTGameController.Instance.m_relicC.GetEffectHP((Defs.SPECIES)mp.Species,isRanger);
		int effAtk = BTGameController.Instance.m_relicC.GetEffectAtk((Defs.SPECIES)mp.Species,isRanger);
		int effDef = BTGameController.Instance.m_relicC.GetEffectDef((Defs.SPECIES)mp.Species,isRanger);
		
		// Label, value in white, relic bonus percent in green, e.g. value 1200 with effHP 10 reads
		// "<hp label>: 1200 (10%)".
		_tHp.text = string.Format("{0}: <color=#ffffffff>{1}</color> <color=#4DE424FF>({2}%)</color>",
		                           BTDataManager.Instance.GetLocalizedString("hp"),
		                           spec.hpNum.GetStringNum(), effHP);

		// The attack label is chosen by the table's IsMagicAtk flag; both use the same effAtk
		// percent.
		if(mp.IsMagicAtk != 0){
			_tAtk.text = string.Format("{0}: <color=#ffffffff>{1}</color> <color=#4DE424FF>({2}%)</color>",
			                           BTDataManager.Instance.GetLocalizedString("atk magic"),
			                          spec.atkNum.GetStringNum(), effAtk);
		}else{
			_tAtk.text = string.Format("{0}: <color=#ffffffff>{1}</color> <color=#4DE424FF>({2}%)</color>",
			                           BTDataManager.Instance.GetLocalizedString("atk physic"),
			                           spec.atkNum.GetStringNum(), effAtk);
		}

		_tDefPhysic.text = string.Format("{0}: <color=#ffffffff>{1}</color> <color=#4DE424FF>({2}%)</color>",
		                                 BTDataManager.Instance.GetLocalizedString("def physic"),
		                                 spec.defPhysicNum.GetStringNum(), effDef);

		// Physical and magic defense lines both show the same effDef percent.
		_tDefMagic.text = string.Format("{0}: <color=#ffffffff>{1}</color> <color=#4DE424FF>({2}%)</color>",
		                                BTDataManager.Instance.GetLocalizedString("def magic"),
		                                spec.defMagicNum.GetStringNum(), effDef);

		// Recall time is a fixed 18 seconds for every minion.
		_tRecallTime.text = string.Format("{0}: <color=#ffffffff>{1}{2}</color>",
		                                  BTDataManager.Instance.GetLocalizedString("recall time"),
		                                  18, 
		                                  BTDataManager.Instance.GetLocalizedString("sec"));

		_tSpeed.text = string.Format("{0}: <color=#ffffffff>{1}</color>",
		                             BTDataManager.Instance.GetLocalizedString("speed"),
		                        		mp.IndexSpeed);
		_tReach.text = string.Format("{0}: <color=#ffffffff>{1}</color>",
		                             BTDataManager.Instance.GetLocalizedString("atk range"),
		                              mp.ReachDetect);

		_tAtkDelay.text = string.Format("{0}: <color=#ffffffff>{1}{2}</color>",
		                                BTDataManager.Instance.GetLocalizedString("atk delay"),
		                                mp.DelayAtk, 
		                                BTDataManager.Instance.GetLocalizedString("sec"));

		int lastReinforce = _md._reinforce.GetValue();



		
		// At or beyond the rank's max reinforce all three buttons show the max label and are
		// disabled.
		if(lastReinforce >= Defs.GetMaxReinforceRank(_md._rank)){
			//강화마지막 
			_tCostReinforce1.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel"); // "강화오름";
			_tCostReinforce10.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel"); // "강화오름";
			_tCostReinforce100.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel"); // "강화오름";
			_btnInforce1.interactable = false;
			_btnInforce10.interactable = false;
			_btnInforce100.interactable = false;
		}else{
			// The +1 cost comes from the per-level cost, the +10 and +100 costs from the range
			// sums. Each button is enabled, then disabled when medals fall short or when the step
			// would pass the max. E.g. max 50 at reinforce 45: +10 and +100 become max-labelled,
			// while +1 depends only on medals.
			int costReinforce1 =  BTDataManager.Instance.GetCostReinforceMinion(lastReinforce);
			_tCostReinforce1.text = string.Format("{0}", costReinforce1);

			BTDouble costReinforce10 = BTDataManager.Instance.GetCostReinforce_from_to(lastReinforce, lastReinforce+10);
			_tCostReinforce10.text = string.Format("{0}", costReinforce10.GetStringNum());

			BTDouble costReinforce100 = BTDataManager.Instance.GetCostReinforce_from_to(lastReinforce, lastReinforce+100);
			_tCostReinforce100.text = string.Format("{0}", costReinforce100.GetStringNum());

			_btnInforce1.interactable = true;
			_btnInforce10.interactable = true;
			_btnInforce100.interactable = true;

			// The +1 cost is an int, so it is wrapped in BTDouble for the medal check.
			if(BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL,new BTDouble(costReinforce1)) == false){
				_btnInforce1.interactable = false;
			}
			if(BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL,costReinforce10) == false){
				_btnInforce10.interactable = false;
			}
			if(BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL,costReinforce100) == false){
				_btnInforce100.interactable = false;
			}

			int maxRank = Defs.GetMaxReinforceRank(_md._rank);
			if(lastReinforce + 100 > maxRank){//강화할 수 있는 최대치 초과
				_btnInforce100.interactable = false;
				_tCostReinforce100.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel"); // "강화오름";
			}
			if(lastReinforce + 10 > maxRank){//강화할 수 있는 최대치 초과
				_btnInforce10.interactable = false;
				_tCostReinforce10.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel"); // "강화오름";
			}

			if(lastReinforce + 1 > maxRank){//강화할 수 있는 최대치 초과
				_btnInforce1.interactable = false;
				_tCostReinforce1.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel"); // "강화오름";
			}
		}

		// The withdraw button tracks only the 100-diamond balance; the never-reinforced case is
		// handled in its click handler.
		if(BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND,100) == true){
			_btnWithDrawMedal.interactable = true;
		}else{
			_btnWithDrawMedal.interactable = false;
		}




		// The evolution list appears only for catalogue views; null from the lookup hides it,
		// otherwise all seven frames are hidden and the first seven entries filled in order,
		// ignoring any extra.
		if(itemId == 0){
			List<int> revList = BTDataManager.Instance.GetListRevMinionIndex_ForMaterial(_md._index);
			if(revList == null){
				_goRevList.SetActive(false);
			}else{
				_goRevList.SetActive(true);
				_frameRevOringins[0].gameObject.SetActive(false);
				_frameRevOringins[1].gameObject.SetActive(false);
				_frameRevOringins[2].gameObject.SetActive(false);
				_frameRevOringins[3].gameObject.SetActive(false);
				_frameRevOringins[4].gameObject.SetActive(false);
				_frameRevOringins[5].gameObject.SetActive(false);
				_frameRevOringins[6].gameObject.SetActive(false);
				
				bool hasMinion = false;
				int count = 0;
				
				foreach(int revIndex in revList){
					if(count >= 7) break;
					
					_frameRevOringins[count].gameObject.SetActive(true);
					hasMinion = BTGameController.Instance.m_myDeckC.HasMinionIndex(revIndex);
					// The third Reset argument marks whether the player owns that minion; both
					// branches open the same spec popup for the captured index.
					if(hasMinion == true){
						int specIndex = revIndex; //그나마 다행인게 이 함수가 call by value type 이다.
						_frameRevOringins[count].Reset( revIndex, 0, true,delegate {
							
							PopupManager.Instance.Show(POPUP.MINION_SPEC,0,specIndex,null);
						});
					}else{
						int specIndex = revIndex; //그나마 다행인게 이 함수가 call by value type 이다.
						_frameRevOringins[count].Reset(revIndex, 0, false,delegate {
							PopupManager.Instance.Show(POPUP.MINION_SPEC,0,specIndex,null);
						});
					}
					count++;
				}
			}
		}else{
			//정보띄우기는 리본편즈만
			_goRevList.SetActive(false);
		}
		
	}

	/// <summary>
	/// The num argument is not read; costs and button states are recomputed from _md as in
	/// RefreshDisplay, while the withdraw button is left unchanged.
	/// </summary>
	public void ChangedTokenNum(BTDouble num){

		if(_md == null) return;

		int lastReinforce = _md._reinforce.GetValue();
		
		
		
		if(lastReinforce >= Defs.GetMaxReinforceRank(_md._rank)){
			//강화마지막 
			_tCostReinforce1.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");//"강화오름";
			_tCostReinforce10.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");//"강화오름";
			_tCostReinforce100.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");//"강화오름";
			_btnInforce1.interactable = false;
			_btnInforce10.interactable = false;
			_btnInforce100.interactable = false;
		}else{
			int costReinforce1 =  BTDataManager.Instance.GetCostReinforceMinion(lastReinforce);
			_tCostReinforce1.text = string.Format("{0}", costReinforce1);
			
			BTDouble costReinforce10 = BTDataManager.Instance.GetCostReinforce_from_to(lastReinforce, lastReinforce+10);
			_tCostReinforce10.text = string.Format("{0}", costReinforce10.GetStringNum());
			
			BTDouble costReinforce100 = BTDataManager.Instance.GetCostReinforce_from_to(lastReinforce, lastReinforce+100);
			_tCostReinforce100.text = string.Format("{0}", costReinforce100.GetStringNum());
			
			_btnInforce1.interactable = true;
			_btnInforce10.interactable = true;
			_btnInforce100.interactable = true;
			
			if(BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL,new BTDouble(costReinforce1)) == false){
				_btnInforce1.interactable = false;
			}
			if(BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL,new BTDouble(costReinforce10)) == false){
				_btnInforce10.interactable = false;
			}
			if(BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL,new BTDouble(costReinforce100)) == false){
				_btnInforce100.interactable = false;
			}
			
			int maxRank = Defs.GetMaxReinforceRank(_md._rank);
			if(lastReinforce + 100 > maxRank){//강화할 수 있는 최대치 초과
				_btnInforce100.interactable = false;
				_tCostReinforce100.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");//"강화오름";
			}
			if(lastReinforce + 10 > maxRank){//강화할 수 있는 최대치 초과
				_btnInforce10.interactable = false;
				_tCostReinforce10.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");//"강화오름";
			}
			
			if(lastReinforce + 1 > maxRank){//강화할 수 있는 최대치 초과
				_btnInforce1.interactable = false;
				_tCostReinforce1.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");//"강화오름";
			}
		}
	}
}
