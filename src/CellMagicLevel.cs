/*
 * Fills one row of a magic's level list for the given magic index and zero-based level. It builds
 * the description from that level's parameters the same way CellMagic does. It then styles the row
 * as reached only when the magic is opened and the row's level is not above the magic's current
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class CellMagicLevel : TableViewCell{

	public Text _tLev;
	public Text _tDesc;

	void Start(){
	}

	/// <summary>
	/// lev is zero-based and is shown as lev+1, so lev 0 is labelled "Lv.1".
	/// </summary>
	public void Reset(int magicIndex, int lev){

		int openLevel = BTGameController.Instance.m_magicC.GetMagicLevel(magicIndex);

        int param1, param2, param3;
        BTDataManager.Instance.GetParamFromLev(magicIndex, lev, out param1, out param2, out param3);
        
        _tLev.text = string.Format("Lv.{0}", lev+1);
        string desc = BTDataManager.Instance.GetLocalizedString(string.Format("magicDesc{0}", magicIndex));
        
        // The branches match CellMagic.ResetDisplay: each index fills the template in its own
        // order, and 0.1f factors show tenths.
        if(magicIndex == 0){
            // rage
            string targetName = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", param1));
            _tDesc.text =  string.Format( desc, param2, targetName );
        }else if(magicIndex == 1){
            // invasion
            BTDouble dmg = new BTDouble(param1, param2);
            _tDesc.text =  string.Format( desc, param3, dmg.GetStringNum() );
        }
        else if(magicIndex == 2){
            // ghost corsair revenge
            BTDouble dmg = new BTDouble(param1, param2);
            _tDesc.text =  string.Format( desc, dmg.GetStringNum() );
        }else if(magicIndex == 3){
            // witch mixed potion
            _tDesc.text = string.Format( desc, param1*0.1f );
        }else if(magicIndex == 7){
            // witch curse
            _tDesc.text = string.Format( desc, param1*0.1f, param2, param3 );
        }else if(magicIndex == 5){
            // ghost boss poltergeist
            BTDouble dmg = new BTDouble(param1, param2);
			float reduce = param3*0.1f;
            _tDesc.text =  string.Format( desc, dmg.GetStringNum(), reduce );
        }else if(magicIndex == 4 || magicIndex == 6){
            // witch freeze & witch unrivaled
            _tDesc.text =  string.Format( desc, param1*0.1f );
        }else{
            // Any index without its own branch passes the raw parameters in order.
            _tDesc.text =  string.Format( desc, param1, param2, param3 );
        }

        bool isOpened = BTGameController.Instance.m_magicC.IsOpened(magicIndex);
		// Rows up to the current level get the same style as an opened magic. For example, with
		// openLevel 2, rows 0 to 2 use it and row 3 onward uses the locked style; if the magic is
		// not opened, every row is locked-styled.
		if(  lev <= openLevel && isOpened ){
            _tLev.color = new Color(0.212f,0.133f,0.035f,1.0f);
            _tDesc.color = new Color(0.212f,0.133f,0.035f,1.0f);
		}else{
            _tLev.color = new Color(0.631f,0.5f,0.34f,1.0f);
            _tDesc.color = new Color(0.631f,0.5f,0.34f,1.0f);
		}
	}
}
