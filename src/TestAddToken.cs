/*
 * Makes a test button that, when clicked, adds or spends the typed amount of the token chosen in
 * the dropdown on BTLocalUser, depending on _isSpend.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestAddToken : MonoBehaviour {
	
	public Dropdown _typeToken;
	public InputField _tokenVal;
	public bool _isSpend;
	// Use this for initialization
	void Start () {
		Button btn = GetComponent<Button>();
		// Clearing runtime listeners first leaves this handler as the only runtime one, while
		// listeners set in the inspector stay.
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(()=>{
			var type = _typeToken.value;
			var valStr = _tokenVal.text;
			// Convert.ToInt32 throws for text that is not an integer or is outside the int range,
			// so a bad entry aborts the click.
			var val = System.Convert.ToInt32(valStr);
			// Dropdown indices map in order to DIAMOND, MEDAL, HONOR and then MATERIAL_0 to
			// MATERIAL_4, so index 4 is MATERIAL_1. Any other index does nothing.
			switch(type){
			case 0: //diamond
				if( _isSpend ){
					BTLocalUser.Instance.SpendToken(TOKEN.DIAMOND, new BTDouble(val));	
				}else{
					BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(val));	
				}
				break;
			case 1:
				if( _isSpend ){
					BTLocalUser.Instance.SpendToken(TOKEN.MEDAL, new BTDouble(val));	
				}else{
					BTLocalUser.Instance.AddToken(TOKEN.MEDAL, new BTDouble(val));	
				}
				break;
			case 2:
				if( _isSpend ){
					BTLocalUser.Instance.SpendToken(TOKEN.HONOR, new BTDouble(val));	
				}else{
					BTLocalUser.Instance.AddToken(TOKEN.HONOR, new BTDouble(val));	
				}
				break;
			case 3:
				if( _isSpend ){
					BTLocalUser.Instance.SpendToken(TOKEN.MATERIAL_0, new BTDouble(val));	
				}else{
					BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_0, new BTDouble(val));	
				}
				break;
			case 4:
				if( _isSpend ){
					BTLocalUser.Instance.SpendToken(TOKEN.MATERIAL_1, new BTDouble(val));	
				}else{
					BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_1, new BTDouble(val));	
				}
				break;
			case 5:
				if( _isSpend ){
					BTLocalUser.Instance.SpendToken(TOKEN.MATERIAL_2, new BTDouble(val));	
				}else{
					BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_2, new BTDouble(val));	
				}
				break;
			case 6:
				if( _isSpend ){
					BTLocalUser.Instance.SpendToken(TOKEN.MATERIAL_3, new BTDouble(val));	
				}else{
					BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_3, new BTDouble(val));	
				}
				break;
			case 7:
				if( _isSpend ){
					BTLocalUser.Instance.SpendToken(TOKEN.MATERIAL_4, new BTDouble(val));	
				}else{
					BTLocalUser.Instance.AddToken(TOKEN.MATERIAL_4, new BTDouble(val));	
				}
				break;
			default:
				break;
			}

		});
	}
}
