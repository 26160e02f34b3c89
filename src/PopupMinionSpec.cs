/*
 * Shows the base stats and description of the minion type given by the PanelParam index. On first
 * activation it creates one minion frame inside the item image. It then fills the name,
 * attack-type text, description and stats from the data manager and Formula.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMinionSpec : MonoBehaviour, IPopup {

    public Image _imgItem;
    public Text _tItemName;
    public Text _tItemDesc;

    FrameMinion _frameMinion;

    public Image _imgAtk;
    public Text _tHp;
    public Text _tAtk;
    public Text _tDefPhysic;
    public Text _tDefMagic;

    bool _isLoaded;

    void Awake()
    {
        _isLoaded = false;
    }

    public void GoActive(UnityEngine.Events.UnityAction action)
    {
        
    }

    public void GoActive()
    {
        // The frame is built once; PopupManager reuses this instance, so later openings only
        // refill the data.
        if (!_isLoaded)
        {
            GameObject go = Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
            go.transform.SetParent(_imgItem.transform);
            go.transform.localScale = new Vector3(1, 1, 1);

            RectTransform rt = go.GetComponent<Image>().rectTransform;
            rt.anchorMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);
            rt.offsetMin = new Vector2(0, 0);
            rt.offsetMax = new Vector2(0, 0);

            _frameMinion = go.GetComponent<FrameMinion>();

            _isLoaded = true;
        }
        PanelParam pp = GetComponent<PanelParam>();
        int itemIndex = pp.GetParamIndex();

        _tItemName.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}", itemIndex));

        BT_DB.MinionParam bmp = BTDataManager.Instance.GetMinionInfo(itemIndex);

        // When HasAtk is non-zero, IsRanger picks melee or ranger and IsMagicAtk picks physic or
        // magic; for example, IsRanger 1 and IsMagicAtk 0 gives ranger_physic_atk. A minion with
        // HasAtk 0 gets healing_magic. Every path overwrites this initial value.
        string type_desc = BTDataManager.Instance.GetLocalizedString("melee_physic_atk");
        if(bmp.HasAtk != 0)
        {
            if(bmp.IsRanger == 0)
            {
                if (bmp.IsMagicAtk == 0)
                {
                    type_desc = BTDataManager.Instance.GetLocalizedString("melee_physic_atk");
                }
                else
                {
                    type_desc = BTDataManager.Instance.GetLocalizedString("melee_magic_atk");
                }
            }
            else
            {
                if (bmp.IsMagicAtk == 0)
                {
                    type_desc = BTDataManager.Instance.GetLocalizedString("ranger_physic_atk");
                }
                else
                {
                    type_desc = BTDataManager.Instance.GetLocalizedString("ranger_magic_atk");
                }   
            }
        }
        else
        {
            type_desc = BTDataManager.Instance.GetLocalizedString("healing_magic");
        }

        // Joins the attack-type label and the per-minion text keyed minion_desc plus the index,
        // with a period between them.
        _tItemDesc.text = string.Format("{0}. {1}", type_desc, BTDataManager.Instance.GetLocalizedString(string.Format("minion_desc{0}", itemIndex)));
        _frameMinion.Reset(itemIndex, 0);

        BT_DB.MinionParam minionParam = BTDataManager.Instance.GetMinionInfo(itemIndex);
        // Stats come from GetSpecOrigin with both trailing arguments 0, matching the 0 passed to
        // the frame above.
        SpecMinion spec = Formula.GetSpecOrigin(itemIndex, 0, 0);

        _tAtk.text = spec.atkNum.GetStringNum();
        _tHp.text = spec.hpNum.GetStringNum();

        // Physical attackers get the first spec icon and magic attackers the second.
        if(minionParam.IsMagicAtk == 0)
        {
            _imgAtk.sprite = BTGameController.Instance.m_spriteProvider._iconSpec[0];
        }
        else
        {
            _imgAtk.sprite = BTGameController.Instance.m_spriteProvider._iconSpec[1];
        }

        _tDefPhysic.text = spec.defPhysicNum.GetStringNum();
        _tDefMagic.text = spec.defMagicNum.GetStringNum();
    }
}
