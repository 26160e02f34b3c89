/*
 * Fills the PvP ranking header for one ground value: emblem, tier badge, title, rating range, and
 * daily diamond and honor rewards. Ground 0 is the state before any ranking and shows a guide text
 * with zero rewards. From ground 1 on, grounds form groups of three tiers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TopMenuPvpRanking : MonoBehaviour
{
    public Image _imgEmblemGround;                  // 현재 그라운드 표시
    public Image _imgTier;                          // 현재 승급표시
    public Text _tGroundTitle;                      // 현재 그라운드 표시
    public Text _tRangeRating;                      // 현재 그라운드 레이팅
    public Text _tRewardDia;                        // 일일 보상
    public Text _tRewardHonor;                      // 일일 보상
    public Button _btnRefresh;                      // 랭킹정보 수동 리프레시
    public Text _tNoneGroundGuide;                  // 튜토리얼 이후 (iron)진입 시 표시할 텍스트
    
    void Awake()
    {
    }

    public void Reset(int ground, int groundMinRating, int groundMaxRating, int rewardDia, int rewardHonor)
    {
        // 아이콘
        _imgEmblemGround.sprite = BTGameController.Instance.m_spriteProvider._iconGround[ground];

        // 그라운드 번호
        int num = Mathf.Max(0, ground - 1);
        // groundNum cycles from 1 to 3: ground 1 gives 1, ground 3 gives 3, ground 4 gives 1 again
        // and ground 5 gives 2.
        int groundNum = (num) % 3 + 1;

        // 승급
        int tierNum;
        if (ground == 0)
        {
            tierNum = 0;
            _imgTier.gameObject.SetActive(false);
        }
        else
        {
            // tierNum is (ground - 1) % 3, one less than groundNum, and picks the badge from
            // _iconTier; ground 5 gives index 1.
            int subNum = Mathf.Max(ground - 1, (int)0);
            tierNum = subNum % 3;
            _imgTier.gameObject.SetActive(true);
            _imgTier.sprite = BTGameController.Instance.m_spriteProvider._iconTier[tierNum];
        }

        // 튜토리얼 이후 처음 랭킹보상 목록 보여줄 때
        if (ground == 0)
        {
            // Ground 0 ignores the rating and reward arguments and shows an empty range and zero
            // rewards.
            _tNoneGroundGuide.gameObject.SetActive(true);
            _tGroundTitle.text = string.Format("{0}", BTDataManager.Instance.GetLocalizedString(string.Format("ground{0}", ground)));
            _tRangeRating.text = string.Empty;
            _tRewardDia.text = string.Format("{0}", 0);
            _tRewardHonor.text = string.Format("{0}", 0);
        }
        else
        {
            _tNoneGroundGuide.gameObject.SetActive(false);
            // The title joins the ground name with the localized uiTier word and groundNum in
            // parentheses, so ground 5 ends in uiTier text followed by 2.
            _tGroundTitle.text = string.Format("{0}({1}{2})",
                BTDataManager.Instance.GetLocalizedString(string.Format("ground{0}", ground)),
                BTDataManager.Instance.GetLocalizedString("uiTier"), groundNum);

            // A zero bound means the range is open on that side: min 0 and max 1200 shows ~1200,
            // min 1500 and max 0 shows 1500~, and any other pair shows as min~max.
            if (groundMinRating == 0)
                _tRangeRating.text = string.Format("~{0}", groundMaxRating);
            else if (groundMaxRating == 0)
                _tRangeRating.text = string.Format("{0}~", groundMinRating);
            else
                _tRangeRating.text = string.Format("{0}~{1}", groundMinRating, groundMaxRating);

            _tRewardDia.text = string.Format("{0}", rewardDia);
            _tRewardHonor.text = string.Format("{0}", rewardHonor);
        }
    }
}
