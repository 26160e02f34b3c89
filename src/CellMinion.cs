/*
 * Shows a minion in a table cell in one of two modes. Reset binds an owned BTMinionData and shows
 * its level, upgrade cost and relic-adjusted stats through ResetDisplay and InteractiveUpgrade.
 * ResetNoEffect shows a shop entry by minion index: it clears _minionData, shows base stats, a buy
 * button for medals or diamonds, and a marker when an owned minion lists this one as a material.
 * ResetDisplay and InteractiveUpgrade read _minionData, so in shop mode only InteractiveBuy
 * applies.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Tacticsoft;
using BT_DB;

public class CellMinion : TableViewCell{

	public BTMinionData _minionData;
    /// <summary>
    /// Used only in shop mode, where _minionData is null.
    /// </summary>
    private int _index;
    /// <summary>
    /// Chooses the medal or diamond buy button and which token InteractiveBuy checks.
    /// </summary>
    private TYPE_SHOP_ITEM _typeShop;

	public FrameMinion _frameMinion;
	public Text _tName;
	public Button _btnLeft;
	public Button _btnUpgrade;
    public Button _btnBuy;
    public Button _btnBuyDia;
	public Text _tCostUpgrade;
    public Text _tCostBuy;
    public Text _tCostBuyDia;
    public Text _tuiBuy;
	public Text _tuiLevelUp;
	public Text _tRevMaterial;
	public Image _imgAtk;
	public Text _tAtk;
	public Text _tHp;
	public Text _tDefP;
	public Text _tDefM;
	public Sprite _spriteAtkPhysic;
	public Sprite _spriteAtkMagic;
	public Sprite _spriteDefPhysic;
	public Sprite _spriteDefMagic;
	public Animator m_fxUpgrade;
    public BtnLongContinue _btnContinueLevUp;

    private DisableButton _disBtnUpgrade;
    private DisableButton _disBtnBuy;
    private DisableButton _disBtnBuyDia;

    public GameObject _fxArrowUpgrade;
    public GameObject _fxArrowDetail;

	/// <summary>
	/// The guide arrows start hidden and appear only through the Active methods.
	/// </summary>
	private void Awake(){
        _fxArrowUpgrade.SetActive(false);
        _fxArrowDetail.SetActive(false);
	}

    private void OnEnable(){
		if( m_fxUpgrade != null && m_fxUpgrade.gameObject.activeInHierarchy ){
			m_fxUpgrade.gameObject.SetActive(false);
		}
	}

	public void Reset(BTMinionData md){

        // The DisableButton lookups are cached once and shared by both Reset paths.
        if( _disBtnUpgrade == null ){
            _disBtnUpgrade = _btnUpgrade.GetComponent<DisableButton>();
        }
        if( _disBtnBuy == null ){
            _disBtnBuy = _btnBuy.GetComponent<DisableButton>();
        }

        if( _disBtnBuyDia == null ){
            _disBtnBuyDia = _btnBuyDia.GetComponent<DisableButton>();
        }

		_minionData = md;
		// The upgrade effect is not played on a plain rebind.
		ResetDisplay(false);
        _btnUpgrade.gameObject.SetActive(true);
        _btnBuy.gameObject.SetActive(false);
        // The DisableButton sits on the diamond button's own object, so this hides the diamond buy
        // button.
        _disBtnBuyDia.gameObject.SetActive(false);
		m_fxUpgrade.gameObject.SetActive(false);

		_tRevMaterial.gameObject.SetActive(false);
	}

	public void ResetNoEffect(int index, TYPE_SHOP_ITEM type){

        if( _disBtnUpgrade == null ){
            _disBtnUpgrade = _btnUpgrade.GetComponent<DisableButton>();
        }
        if( _disBtnBuy == null ){
            _disBtnBuy = _btnBuy.GetComponent<DisableButton>();
        }
        if( _disBtnBuyDia == null ){
            _disBtnBuyDia = _btnBuyDia.GetComponent<DisableButton>();
        }

        // Cleared so no owned minion's data remains in shop mode.
        _minionData = null;
        _index = index;
        _typeShop = type;
        _btnUpgrade.gameObject.SetActive(false);
        if( type == TYPE_SHOP_ITEM.MEDAL ){
            _btnBuy.gameObject.SetActive(true);
            _btnBuyDia.gameObject.SetActive(false);
        }else{
            _btnBuy.gameObject.SetActive(false);
            _btnBuyDia.gameObject.SetActive(true);
        }

        MinionParam param = BTDataManager.Instance.GetMinionInfo(index);
        // Shop entries are shown with reinforce 0.
        _frameMinion.Reset(index, 0, true);
        _tName.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString(
            string.Format("m{0}",index)));
        // The medal price comes from the per-rank table; the diamond price is the same for every
        // minion.
        int cost = Defs.COST_MINION[param.Rank];
        _tCostBuy.text = string.Format("{0}", cost);
        _tCostBuyDia.text = string.Format("{0}", Defs.COST_MINION_DIA);
        // chek to interactable
        InteractiveBuy();

        // Base stats are used, since a shop entry has no level or reinforce.
        SpecMinion spec = Formula.GetSpecOrigin(index);
        _tAtk.text = spec.atkNum.GetStringNum();
        _tHp.text = spec.hpNum.GetStringNum();
        if( param.IsMagicAtk == 0 ){
            _imgAtk.sprite = _spriteAtkPhysic;
        }else{
            _imgAtk.sprite = _spriteAtkMagic;
        }
		_tDefP.text = spec.defPhysicNum.GetStringNum();
		_tDefM.text = spec.defMagicNum.GetStringNum();

		m_fxUpgrade.gameObject.SetActive(false);

		// A null list means no minion uses this one as a material, so the marker is hidden.
		// Otherwise the loop stops at the first owned minion that lists it.
		List<int> arr = BTDataManager.Instance.GetListRevMinionIndex_ForMaterial(_index);
		if( arr == null ){
			_tRevMaterial.gameObject.SetActive(false);
		}else{
			bool hasGrowth = false;
			foreach( int growthIndex in arr ){
				hasGrowth = BTGameController.Instance.m_myDeckC.HasMinionIndex(growthIndex);
				if( hasGrowth == true ){
					break;
				}
			}
			_tRevMaterial.gameObject.SetActive(hasGrowth);
		}
	}

	/// <summary>
	/// Pass true after a level-up so the upgrade animation plays once the new values are shown.
	/// </summary>
	public void ResetDisplay(bool withUpgradeFx){
		MinionParam param = BTDataManager.Instance.GetMinionInfo(_minionData._index);
		_frameMinion.Reset(_minionData._index, _minionData._reinforce.GetValue(), true);
		_tName.text = string.Format("{0} <color=#885A00FF>Lv.{1}</color>", BTDataManager.Instance.GetLocalizedString(
			string.Format("m{0}",_minionData._index)), _minionData._level);
		// At or above the rank's level cap, the max label replaces the cost.
		if( _minionData._level >= Defs.GetMaxLevelRank(_minionData._rank) ){
			_tCostUpgrade.text = BTDataManager.Instance.GetLocalizedString("uiMaxLevel");
		}else{
			// The base level-up cost is copied before DecreaseEffect applies the relic's reduction
			// value. Only the copy is reduced, and its amount is shown.
			BTDouble cost = BTDataManager.Instance.GetCostLevupMinion(param.Rank, _minionData._level);
			BTDouble useCost = new BTDouble(cost);
			int duration = BTGameController.Instance.m_relicC.GetMinionUpgradeDecreaseEffect();
			useCost.DecreaseEffect(duration);
			_tCostUpgrade.text = string.Format("{0}", useCost.GetStringNum() );
		}
		InteractiveUpgrade();

		bool isRanger = (param.IsRanger!=0)?true:false;
		// Stats include relic effects and use reinforce, level, species and the ranged flag.
		SpecMinion spec = Formula.GetSpecRelicEffected(_minionData._index, 
			_minionData._reinforce.GetValue(), _minionData._level, (Defs.SPECIES)param.Species, isRanger);
		_tAtk.text = spec.atkNum.GetStringNum();
		_tHp.text = spec.hpNum.GetStringNum();
		if( param.IsMagicAtk == 0 ){
			_imgAtk.sprite = _spriteAtkPhysic;
		}else{
			_imgAtk.sprite = _spriteAtkMagic;
		}
		_tDefP.text = spec.defPhysicNum.GetStringNum();
		_tDefM.text = spec.defMagicNum.GetStringNum();
		if( withUpgradeFx == true ){
			m_fxUpgrade.gameObject.SetActive(true);
			m_fxUpgrade.SetTrigger("upgrade");
		}
	}

	/// <summary>
	/// Uses the same reduced gold cost as the shown price. The button is enabled only when the
	/// player holds at least that much GOLD, and it is disabled at the level cap.
	/// </summary>
	public void InteractiveUpgrade(){
		if( _minionData._level >= Defs.GetMaxLevelRank(_minionData._rank) ){
			_disBtnUpgrade.Interactable(false);
		}else{
			BTDouble cost = BTDataManager.Instance.GetCostLevupMinion(_minionData._rank, _minionData._level);
			BTDouble useCost = new BTDouble(cost);
			int duration = BTGameController.Instance.m_relicC.GetMinionUpgradeDecreaseEffect();
			useCost.DecreaseEffect(duration);
			_disBtnUpgrade.Interactable(BTLocalUser.Instance.IsFullToken(TOKEN.GOLD, useCost) );
		}
	}

    /// <summary>
    /// Medal entries check MEDAL tokens against the rank price; every other shop type checks
    /// DIAMOND tokens against the fixed diamond price.
    /// </summary>
    public void InteractiveBuy(){
        if( _typeShop == TYPE_SHOP_ITEM.MEDAL ){
            MinionParam param = BTDataManager.Instance.GetMinionInfo(_index);
            int cost = Defs.COST_MINION[param.Rank];
            _disBtnBuy.Interactable( BTLocalUser.Instance.IsFullToken(TOKEN.MEDAL, cost) );
        }else{
            _disBtnBuyDia.Interactable( BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_MINION_DIA) );
        }
    }

    public void ActiveArrowUpgrade(){
        _fxArrowUpgrade.SetActive(true);
        _fxArrowUpgrade.SetActive(true);
    }

    public void UnactiveArrowUpgrade(){
        _fxArrowUpgrade.SetActive(false);
    }

    public void ActiveArrowDetail(){
        _fxArrowDetail.SetActive(true);
        _fxArrowDetail.SetActive(true);
    }

    public void UnactiveArrowDetail(){
        _fxArrowDetail.SetActive(false);
    }

}
