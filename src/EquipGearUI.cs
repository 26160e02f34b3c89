/*
 * Drives one gear slot. Init builds a Frame Relic child under _img, and then Equip, Lock or Open
 * sets how the slot looks and what a click does. Equip shows the item's frame and an effect line
 * computed from relic data and reinforce level. Lock and Open hide the frame and send clicks to a
 * slot-buy or slot-change popup for this gear index, showing the badge when HasGearEquipAvailable
 * returns true. Init must run before any of the three, because they all use the frame it creates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EquipGearUI : MonoBehaviour 
{
	public Image _img;
	public Image _lock;
	public Text _tDesc;
	public Image _imgBadge;

	/// <summary>
	/// Set by Init and passed to the popups and to the availability check.
	/// </summary>
	private Defs.GEAR_INDEX _gearIndex = Defs.GEAR_INDEX.NONE;
	private FrameRelic _frameRelic;
	private Button _btn;


	/// <summary>
	/// Relic last passed to Equip; the frame's callback reads it, so it always uses the latest
	/// equipped id.
	/// </summary>
	private uint _relicId;


	void Awake()
	{
		_btn = GetComponent<Button>();
	}

	public void Init(Defs.GEAR_INDEX equipGearIndex)
	{
		_gearIndex = equipGearIndex;
		_imgBadge.gameObject.SetActive(false);

		// Stretching the anchors over 0..1 with zero offsets makes the frame fill _img's rect
		// exactly.
		Object prefab = Resources.Load ("UI/Common/Frame Relic");
		GameObject instance = Object.Instantiate (prefab) as GameObject;
		instance.transform.SetParent ( _img.transform );
		instance.transform.localScale = new Vector3 (1, 1, 1);
		Image image = instance.GetComponent<Image>();
		image.rectTransform.anchorMin = new Vector2 (0, 0);
		image.rectTransform.anchorMax = new Vector2 (1, 1);
		image.rectTransform.offsetMin = new Vector2 ( 0, 0);
		image.rectTransform.offsetMax = new Vector2 ( 0, 0);
		_frameRelic = instance.GetComponent<FrameRelic>();
	}

	public void Equip(uint relicId)
	{
		_relicId = relicId;

		BTItem item = BTGameController.Instance.m_relicC.GetData(_relicId);
		int idx = item._index;
		int reinforce = item._reinforce.GetValue();

		// The callback opens the relic detail popup for this relic and its index.
		_frameRelic.Reset(idx, reinforce, true, delegate 
		{
			PopupManager.Instance.Show (POPUP.RELIC_DETAIL, _relicId, idx);	
		});

		_lock.gameObject.SetActive(false);
		_tDesc.gameObject.SetActive(true);

		BT_DB.RelicParam infoR = BTDataManager.Instance.GetRelicInfo(idx);

		_imgBadge.gameObject.SetActive(false);

		string globalEffect = BTDataManager.Instance.GetLocalizedString( string.Format("re{0}", infoR.Effect) );

		int eff = infoR.EffectV;
		int effUp = infoR.EffectUp;

		// Effect grows linearly with reinforce level, for example EffectV 10, EffectUp 2 and
		// reinforce 3 give 10 + 2*3 = 16.
		eff += effUp * reinforce;

		string strEffect = string.Format("<color=#FFFFFFFF>{0}:</color> {1}%", globalEffect, BTGameController.Instance.m_relicC.GetDisplayEffectValue( (Defs.RELIC_EFFECT)infoR.Effect, eff) );
		_tDesc.text = strEffect;

		// An equipped slot's own Button is left with no action, which clears any popup listener
		// set earlier by Lock or Open.
		_btn.onClick.RemoveAllListeners();
	}

	public void Lock()
	{
		_frameRelic.Hide();

		_lock.gameObject.SetActive(true);
		_tDesc.gameObject.SetActive(false);

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(delegate 
		{
			PopupManager.Instance.Show (POPUP.RELIC_SLOT_BUY, 0, (object)_gearIndex);
		});

		// The badge reflects HasGearEquipAvailable for this gear index each time Lock or Open
		// runs.
		if(BTGameController.Instance.m_relicC.HasGearEquipAvailable(_gearIndex))
		{
			_imgBadge.gameObject.SetActive(true);
		}
		else
		{
			_imgBadge.gameObject.SetActive(false);
		}
	}

	public void Open()
	{
		_frameRelic.Hide();

		_lock.gameObject.SetActive(false);
		_tDesc.gameObject.SetActive(false);

		_btn.onClick.RemoveAllListeners();
		_btn.onClick.AddListener(delegate 
		{
			PopupManager.Instance.Show (POPUP.RELIC_SLOT_CHANGE, 0, (object)_gearIndex);
		});

		if(BTGameController.Instance.m_relicC.HasGearEquipAvailable(_gearIndex))
		{
			_imgBadge.gameObject.SetActive(true);
		}
		else
		{
			_imgBadge.gameObject.SetActive(false);
		}
	}
}
