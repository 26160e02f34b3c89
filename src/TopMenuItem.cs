/*
 * Base for the top menus that switch among a main, a shop and an inventory view, holding their
 * buttons and the NaviMianSub found on the same GameObject. Subclasses override Init, call the
 * base first, then add their own click handlers, so each Init call starts from buttons with no
 * script-added listeners. SortUpDown only flips the sort arrow image.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopMenuItem : MonoBehaviour
{
    private bool _isStarted;

    protected NaviMianSub _navi;

    public Button _btnInvenMain;                        // 메인 인벤
    public Button _btnBuyMain;                          // 메인 구입
    public Button _btnDeckAddMain;                      // 메인 덱에 추가하기
    public Button _btnInvenShop;                        // 상점 인벤
    public Button _btnRefreshShop;                      // 상점 새로고침
    public Button _btnDeckAddShop;                      // 상점 덱에 추가하기
    public Button _btnExitShop;                         // 상점 나가기
    public Button _btnSortInven;                        // 인벤 소트
    public Image _imgSortArrow;                         // 소트 상세버튼 이미지(화살표)
    public Button _btnDeckAddInven;                     // 인벤 덱에 추가하기
    public Button _btnInvenAddInven;                    // 인벤 인벤 추가하기
    public Button _btnExitInven;                        // 인벤 나가기

    void Start()
    {
        _isStarted = true;
    }

    void OnEnable()
    {
        if (!_isStarted)
            return;
    }

    public virtual void Init()
    {
        // _navi is looked up here rather than in Start, so subclass handlers that use it depend on
        // Init having run.
        _navi = GetComponent<NaviMianSub>();
        _btnInvenMain.onClick.RemoveAllListeners();
        _btnBuyMain.onClick.RemoveAllListeners();
        // The main and inventory deck-add buttons may be left unassigned and are skipped when
        // null; every other button must be assigned or Init throws.
        if (_btnDeckAddMain != null)
            _btnDeckAddMain.onClick.RemoveAllListeners();
        _btnInvenShop.onClick.RemoveAllListeners();
        _btnRefreshShop.onClick.RemoveAllListeners();
        _btnDeckAddShop.onClick.RemoveAllListeners();
        _btnExitShop.onClick.RemoveAllListeners();
        _btnSortInven.onClick.RemoveAllListeners();
        if (_btnDeckAddInven != null)
            _btnDeckAddInven.onClick.RemoveAllListeners();
        _btnInvenAddInven.onClick.RemoveAllListeners();
        _btnExitInven.onClick.RemoveAllListeners();
    }

    public void SortUpDown(bool isSortDown)
    {
        // A y scale of -1 mirrors the arrow vertically for the sort-down state; a scale of 1
        // restores it.
        if (isSortDown)
            _imgSortArrow.gameObject.transform.localScale = new Vector3(1, -1, 1);
        else
            _imgSortArrow.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
}
