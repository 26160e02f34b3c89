/*
 * Shows what a relic becomes through revolution and the up to five material relics it needs. The
 * revolution button is enabled only when every needed material is owned and enough diamonds are
 * held. RefreshDisplay creates the frames once, then takes the shop index or the owned relic id
 * from the owning popup's PanelParam; for an owned relic it first calls ClearMaterial and
 * ResetRevolution on the relic controller. The listener wired in Start reads the revolution target
 * held by the controller, and a material's change popup calls back into RefreshMaterialRelics to
 * redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelRelicRev : MonoBehaviour
{
	public PopupRelicDetail _owerPopup;
	public Button _btnRev;
	public Text _tRevCost;

	public Image _imgFrameRev;
	public Image[] _imgFrameMaterials;
	
	FrameRelic _frameRev;
	FrameRelic[] _frameMaterials;
	/// <summary>
	/// Count labels found inside each material slot image, index-aligned with _frameMaterials.
	/// </summary>
	Text[] _tNumMaterials;
	
	bool _isLoaded;
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
		_btnRev.onClick.RemoveAllListeners();
		// Does nothing when the controller reports target id 0; otherwise the revolution popup
		// opens with the target relic's index.
		_btnRev.onClick.AddListener(()=> {
			
			uint revoId = BTGameController.Instance.m_relicC.GetRevolutionTargetId();
			
			if(revoId != 0)
			{
				BTItem item = BTGameController.Instance.m_relicC.GetData(revoId);
				
				PopupManager.Instance.Show( POPUP.RELIC_REVOLUTION, (int)0, item._index );
			}
		} );
	}
	
	public void RefreshDisplay(bool isForShop)
	{
		if( _isLoaded == false )
		{
			// First call only: one result frame and five material frames stretched over their slot
			// images, so _imgFrameMaterials needs at least five entries.
			GameObject go = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
			go.transform.SetParent(_imgFrameRev.transform);
			go.transform.localScale = new Vector3( 1f, 1f, 1f );

			var iconGo = go.GetComponent<Image>();
			iconGo.rectTransform.anchorMin = new Vector2(0, 0);
			iconGo.rectTransform.anchorMax = new Vector2(1, 1);
			iconGo.rectTransform.offsetMin = new Vector2(0, 0);
			iconGo.rectTransform.offsetMax = new Vector2(0, 0);
			
			_frameRev = go.GetComponent<FrameRelic>();

			_frameMaterials = new FrameRelic[5];
			_tNumMaterials = new Text[5];

			for( int i = 0; i < 5; i ++ )
			{
				GameObject goo = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
				goo.transform.SetParent(_imgFrameMaterials[i].transform);
				goo.transform.localScale = new Vector3( 1f, 1f, 1f );
				
				var iconGoo = goo.GetComponent<Image>();
				iconGoo.rectTransform.anchorMin = new Vector2(0, 0);
				iconGoo.rectTransform.anchorMax = new Vector2(1, 1);
				iconGoo.rectTransform.offsetMin = new Vector2(0, 0);
				iconGoo.rectTransform.offsetMax = new Vector2(0, 0);

				_frameMaterials[i] = goo.GetComponent<FrameRelic>();
				_tNumMaterials[i] = _imgFrameMaterials[i].GetComponentInChildren<Text>();
			}

			_isLoaded = true;
		}
		
		if( isForShop )
		{
			PanelParam prm = _owerPopup.GetComponent<PanelParam>();
			int shopIndex = prm.GetParamIndex();

			RefreshMaterialRelics_forShop(shopIndex);
		}
		else
		{
			PanelParam prm = _owerPopup.GetComponent<PanelParam>();
			uint id = prm.GetParam();
			
			// An id of 0 leaves the panel as it was last drawn.
			if( id == 0 )
			{
				return;
			}
			
			// Both controller calls run before RefreshMaterialRelics, which then asks the
			// controller which owned copy to show for each material.
			BTGameController.Instance.m_relicC.ClearMaterial();
			BTGameController.Instance.m_relicC.ResetRevolution(id);
			
			RefreshMaterialRelics(id);
		}
	}

	public void RefreshMaterialRelics_forShop( int shopIndex )
	{
		// Looked up by shop index; null hides every material frame.
		BT_DB.RevParam revprm = BTDataManager.Instance.GetRevolutionRelicInfo( shopIndex );
		
		if(revprm != null)
		{
			int revolutionIndex = revprm.RevIndex;
			
			for(int i = 0 ; i < 5 ; i++)
			{
				int materialIndex = -1;
				
				if( i == 0)
				{
					materialIndex = revprm.Material0;
				}
				else if( i == 1)
				{
					materialIndex = revprm.Material1;
				}
				else if( i == 2)
				{
					materialIndex = revprm.Material2;
				}
				else if( i == 3)
				{
					materialIndex = revprm.Material3;
				}
				else if( i == 4)
				{
					materialIndex = revprm.Material4;
				}
				
				// -1 marks an unused material slot, whose frame and count are hidden: with
				// Material3 and Material4 both -1, three slots stay visible.
				if( materialIndex != -1 )
				{
					_frameMaterials[i].gameObject.SetActive(true);
					_tNumMaterials[i].gameObject.SetActive(true);

					List<uint> ids = BTGameController.Instance.m_relicC.GetIdsFromIndex(materialIndex);
					// Shows owned copies against the one required, such as "0 / 1" in red when
					// none are owned.
					_tNumMaterials[i].text = string.Format("{0} / 1", ids.Count);

					if(ids.Count == 0)
					{
						_tNumMaterials[i].color = Color.red;
						
						_frameMaterials[i].Reset(materialIndex, 0, false, () =>
						                         {
							PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, materialIndex );
						});
					}
					else
					{
						_tNumMaterials[i].color = Color.white;
					
						_frameMaterials[i].Reset(materialIndex, 0, false, () =>
						                         {
							PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, materialIndex );
						});
					}
				}
				else
				{
					_frameMaterials[i].gameObject.SetActive(false);
					_tNumMaterials[i].gameObject.SetActive(false);
				}
			}
			
			_frameRev.Reset(revolutionIndex, 0, true, () =>
			                {
				PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, revolutionIndex );
			});
		}
		else
		{
			for(int i = 0 ; i < 5 ; i++)
			{
				_frameMaterials[i].gameObject.SetActive(false);
			}
		}
		
		// Shop previews never offer revolution.
		_btnRev.gameObject.SetActive(false);
	}
	
	public void RefreshMaterialRelics( uint itemId )
	{
		BTItem item = BTGameController.Instance.m_relicC.GetData(itemId);
		BTRelicData ird = item as BTRelicData;
		
		BT_DB.RelicParam prmItem = BTDataManager.Instance.GetRelicInfo( ird._index );
		
		BT_DB.RevParam revprm = BTDataManager.Instance.GetRevolutionRelicInfo( ird._index );
		// Stays true only if a revolution entry exists and every used material slot has at least
		// one owned copy; the button's interactable state depends on it.
		bool failed = true;
		
		if(revprm != null)
		{
			int revolutionIndex = revprm.RevIndex;
			
			for(int i = 0 ; i < 5 ; i++)
			{
				int materialIndex = -1;
				
				if( i == 0)
				{
					materialIndex = revprm.Material0;
				}
				else if( i == 1)
				{
					materialIndex = revprm.Material1;
				}
				else if( i == 2)
				{
					materialIndex = revprm.Material2;
				}
				else if( i == 3)
				{
					materialIndex = revprm.Material3;
				}
				else if( i == 4)
				{
					materialIndex = revprm.Material4;
				}
				
				if( materialIndex != -1 )
				{
					_frameMaterials[i].gameObject.SetActive(true);
					_tNumMaterials[i].gameObject.SetActive(true);

					List<uint> ids = BTGameController.Instance.m_relicC.GetIdsFromIndex(materialIndex);
					_tNumMaterials[i].text = string.Format("{0} / 1", ids.Count);

					if(ids.Count == 0)
					{
						_tNumMaterials[i].color = Color.red;
						
						_frameMaterials[i].Reset(materialIndex, 0, false, () =>
						                         {
							PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, materialIndex );
						});

						failed = false;
					}
					else
					{
						// The controller picks which owned copy fills the slot; its reinforce
						// level is drawn on the frame, and a click opens RELIC_REV_CHANGE, whose
						// callback redraws the panel for the same itemId.
						uint sId = BTGameController.Instance.m_relicC.GetRevMaterialIdFromIndex(materialIndex);
						BTItem mItem = BTGameController.Instance.m_relicC.GetData(sId);

						_tNumMaterials[i].color = Color.white;

						BTRelicData mird = mItem as BTRelicData;
						
						int mtIndex = mird._index;

						_frameMaterials[i].Reset(materialIndex, mird._reinforce.GetValue(), true, () =>
						                         {
							PopupManager.Instance.Show( POPUP.RELIC_REV_CHANGE, 0, mtIndex, () => {
								RefreshMaterialRelics( itemId );
							});
						});
					}
				}
				else
				{
					_frameMaterials[i].gameObject.SetActive(false);
					_tNumMaterials[i].gameObject.SetActive(false);
				}
			}
			
			_frameRev.Reset(revolutionIndex, 0, true, () =>
			                {
				PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, revolutionIndex );
			});
		}
		else
		{
			for(int i = 0 ; i < 5 ; i++)
			{
				_frameMaterials[i].gameObject.SetActive(false);
			}
			
			failed = false;
		}
		
		_btnRev.gameObject.SetActive(true);
		// Diamond cost comes from Defs.COST_REVOLUTION_RELIC, indexed by the relic's Rank.
		_tRevCost.text = string.Format("{0}", Defs.COST_REVOLUTION_RELIC[prmItem.Rank]);
		
		// Too few diamonds disables the button and turns the cost red whatever the materials; with
		// enough diamonds, failed alone decides.
		if(BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_REVOLUTION_RELIC[prmItem.Rank]) == false)
		{
			_btnRev.interactable = false;
			_tRevCost.color = Color.red;
		}
		else
		{
			_tRevCost.color = Color.white;
			
			if(failed == true)
			{
				_btnRev.interactable = true;
			}
			else
			{
				_btnRev.interactable = false;
			}
		}
	}
}
