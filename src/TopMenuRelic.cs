/*
 * Wires the shared top menu buttons to the relic controller, pairing each view change on the local
 * NaviMianSub with the matching m_relicC call.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopMenuRelic : TopMenuItem
{
    public override void Init()
    {
        // _btnDeckAddMain and _btnDeckAddInven get no handler here, so after base Init clears them
        // they do nothing when clicked.
        base.Init();

        _btnInvenMain.onClick.RemoveAllListeners();
        _btnInvenMain.onClick.AddListener(() =>
        {
            _navi.ClickGotoInven();

            BTGameController.Instance.m_relicC.ClickGotoInven();
        });

        _btnBuyMain.onClick.RemoveAllListeners();
        _btnBuyMain.onClick.AddListener(() =>
        {
            _navi.ClickGotoSub();

            BTGameController.Instance.m_relicC.ClickGotoSub();
        });

        _btnInvenShop.onClick.RemoveAllListeners();
        _btnInvenShop.onClick.AddListener(() =>
        {
            _navi.ClickGotoInven();

            BTGameController.Instance.m_relicC.ClickGotoInven();
        });

        // The refresh, deck-add and inventory-add buttons call m_relicC without changing the local
        // view.
        _btnRefreshShop.onClick.RemoveAllListeners();
        _btnRefreshShop.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_relicC.ClickRefreshToken();
        });

        _btnDeckAddShop.onClick.RemoveAllListeners();
        _btnDeckAddShop.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_relicC.ClickGotoInven();
        });

        _btnExitShop.onClick.RemoveAllListeners();
        _btnExitShop.onClick.AddListener(() =>
        {
            _navi.ClickGotoMain();

            BTGameController.Instance.m_relicC.ClickGotoMain();
        });

        // Sorting goes to m_relicC.ClickChangeSortUpDown; the arrow image changes only through
        // SortUpDown.
        _btnSortInven.onClick.RemoveAllListeners();
        _btnSortInven.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_relicC.ClickChangeSortUpDown();
        });

        _btnInvenAddInven.onClick.RemoveAllListeners();
        _btnInvenAddInven.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_relicC.ClickGotoInven();
        });

        _btnExitInven.onClick.RemoveAllListeners();
        _btnExitInven.onClick.AddListener(() =>
        {
            _navi.ClickGotoMain();

            BTGameController.Instance.m_relicC.ClickGotoMain();
        });
    }
}
