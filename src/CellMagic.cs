/*
 * Fills one table cell for a magic entry from the BTMagicData given to Reset. Reset caches the
 * button helpers and the data, sets the button captions, rebinds the info button and then calls
 * ResetDisplay. ResetDisplay fills the description from up to three level parameters, styles the
 * cell as opened or locked, and enables the upgrade or open button from the player's tokens.
 * FxUpgrade plays the upgrade animation; OnEnable hides that animation again when the cell is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using BT_DB;

public class CellMagic : TableViewCell{

	/// <summary>
	/// Set only by Reset. ResetDisplay reads it with no null check, so Reset has to run first.
	/// </summary>
	private BTMagicData _magicData;
	public FrameMagic _magicFrame;
	public Text _tName;
	public Text _tDesc;
	public Button _btnOpen;
	public Text _tuiOpen;
	public Text _tOpenCost;
	public Button _btnUpgrade;
	public Text _tuiUpgrade;
	public Text _tCost;
	public Button _btnInfo;
	public Animator m_fxUpgrade;
    private DisableButton _disBtnUpgrade;
    private DisableButton _disBtnOpen;

	private void Awake(){
	}

	/// <summary>
	/// When a cell is re-enabled, an upgrade effect left active from an earlier use is switched
	/// off.
	/// </summary>
	private void OnEnable(){
		if( m_fxUpgrade != null && m_fxUpgrade.gameObject.activeInHierarchy ){
			m_fxUpgrade.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Must run before ResetDisplay, because it sets _magicData and both DisableButton references
	/// that ResetDisplay uses.
	/// </summary>
	public void Reset(BTMagicData magicD){

        _disBtnUpgrade = _btnUpgrade.GetComponent<DisableButton>();
        _disBtnOpen = _btnOpen.GetComponent<DisableButton>();
        _magicData = magicD;

        _tuiOpen.text = BTDataManager.Instance.GetLocalizedString( "uiMagicOpen" );
        _tuiUpgrade.text = BTDataManager.Instance.GetLocalizedString( "uiUpgrade" );
        ResetDisplay();

		// Listeners are cleared first because the same cell is rebound to other data. Without
		// this, one click would open one popup for every earlier Reset.
		_btnInfo.onClick.RemoveAllListeners();
		_btnInfo.onClick.AddListener( ()=>{
            PopupManager.Instance.Show(POPUP.MAGIC_LEVEL_LIST, 0, magicD._index);
        });
		m_fxUpgrade.gameObject.SetActive(false);
	}

	public void ResetDisplay(){
		_magicFrame.Reset(_magicData._index, _magicData._isOpened);

        int level = _magicData._level;
        int param1, param2, param3;
        BTDataManager.Instance.GetParamFromLev(_magicData._index, level, out param1, out param2, out param3);
        string desc = BTDataManager.Instance.GetLocalizedString(string.Format("magicDesc{0}", _magicData._index));

        // Each magic index puts its parameters into the localized template in its own order.
        // Values multiplied by 0.1f are shown in tenths, so a stored 25 is shown as 2.5; the index
        // 1, 2 and 5 branches first combine param1 and param2 into one BTDouble damage value.
        if(_magicData._index == 0){
            // rage
            string targetName = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", param1));
            _tDesc.text =  string.Format( desc, param2, targetName );
        }else if(_magicData._index == 1){
            // invasion
            BTDouble dmg = new BTDouble(param1, param2);
            _tDesc.text =  string.Format( desc, param3, dmg.GetStringNum() );
        }else if(_magicData._index == 2){
            // ghost corsair revenge
            BTDouble dmg = new BTDouble(param1, param2);
            _tDesc.text =  string.Format( desc, dmg.GetStringNum() );
        }else if(_magicData._index == 3){
            // witch mixed potion
            _tDesc.text = string.Format( desc, param1*0.1f );
        }else if(_magicData._index == 7){
            // witch curse
            _tDesc.text = string.Format( desc, param1*0.1f, param2, param3 );
        }else if(_magicData._index == 5){
            // ghost boss poltergeist
            BTDouble dmg = new BTDouble(param1, param2);
			// For example, param3 = 35 gives a reduction of 3.5.
			float reduce = param3*0.1f;
            _tDesc.text =  string.Format( desc, dmg.GetStringNum(), reduce );
        }else if(_magicData._index == 4 || _magicData._index == 6){
            // witch freeze & witch unrivaled
            _tDesc.text =  string.Format( desc, param1*0.1f );
        }else{
            // Indexes that have no branch of their own pass all three raw parameters to the
            // template.
            _tDesc.text =  string.Format( desc, param1, param2, param3 );
        }

		// A locked magic has no level list, so its info button is disabled.
		_btnInfo.interactable = _magicData._isOpened;
		if( _magicData._isOpened ){
            _tName.text = string.Format("{0} <color=#885A00FF>Lv.{1}</color>", BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", _magicData._index)), 
                                        _magicData.GetDisplayLevel());
			_btnOpen.gameObject.SetActive(false);
			_btnUpgrade.gameObject.SetActive(true);

			MagicParam param = BTDataManager.Instance.GetMagicInfo(_magicData._index);
			bool isMax = false;
			// Ten levels in all: at level 9, 9+1 reaches 10, so the cost is replaced by the max
			// label.
			if( level+1 >= 10 ){
				isMax = true;
			}
			// Cost grows linearly with the current level; CostStart 100, CostUnit 50 and level 3
			// give 100 + 150 = 250.
			int cost = param.CostStart + param.CostUnit*level;
            _tName.color = new Color(0.212f,0.133f,0.035f,1.0f);
            _tDesc.color = new Color(0.212f,0.133f,0.035f,1.0f);
			if( isMax ){
				_tCost.text = BTDataManager.Instance.GetLocalizedString( "uiMax" );
                _disBtnUpgrade.Interactable(false);
			}else{
				_tCost.text = string.Format("{0}", cost);
                // The upgrade is paid in HONOR tokens, and the button is enabled only when the
                // player holds at least the cost.
                _disBtnUpgrade.Interactable(BTLocalUser.Instance.IsFullToken(TOKEN.HONOR, new BTDouble(cost)));
			}
		}else{
            _tName.text = string.Format("{0}",BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", _magicData._index)));
			_btnOpen.gameObject.SetActive(true);
			_btnUpgrade.gameObject.SetActive(false);

			MagicParam param = BTDataManager.Instance.GetMagicInfo(_magicData._index);
			_tOpenCost.text = string.Format( "{0}", param.OpenCost );
            _tName.color = new Color(0.631f,0.5f,0.34f,1.0f);
            _tDesc.color = new Color(0.631f,0.5f,0.34f,1.0f);
            // Opening is paid in DIAMOND tokens.
            bool isOpenable = BTLocalUser.Instance.IsFullToken( TOKEN.DIAMOND, new BTDouble(param.OpenCost) );
            if( _magicData._index == 0 ){
                _disBtnOpen.Interactable(isOpenable);
            }else{
                // Each magic after index 0 needs the one before it opened; for example, index 3
                // checks index 2. Max keeps the lookup index from going below 0.
                int condMindex = Mathf.Max(0, _magicData._index-1);
                BTMagicData cond = BTGameController.Instance.m_magicC.GetMagicData(condMindex);
                if( cond._isOpened == false ){
                    _disBtnOpen.Interactable(false);
                    // While the earlier magic is still locked, the description is replaced by a
                    // condition message that names it, and the open button stays disabled.
                    _tDesc.text =  string.Format( BTDataManager.Instance.GetLocalizedString("uiConditionMagicOpen"),
                                                  BTDataManager.Instance.GetLocalizedString(string.Format("magic{0}", condMindex)) );
                }else{
                    _disBtnOpen.Interactable(isOpenable);
                }
            }
            
		}
	}

	/// <summary>
	/// The animator object is activated before the trigger fires, because an inactive Animator does
	/// not play.
	/// </summary>
	public void FxUpgrade(){
		m_fxUpgrade.gameObject.SetActive(true);
		m_fxUpgrade.SetTrigger("upgrade");
    }
}
