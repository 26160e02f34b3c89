/*
 * Wires the shared top menu buttons to the deck controller for the minion screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopMenuMinion : TopMenuItem
{
    public override void Init()
    {
        // Base Init clears the old listeners first, so calling Init again does not stack handlers.
        base.Init();

        // View-changing buttons switch the local NaviMianSub view before telling m_myDeckC, so
        // both land on the same page.
        _btnInvenMain.onClick.AddListener(() =>
        {
            _navi.ClickGotoInven();

            BTGameController.Instance.m_myDeckC.ClickGotoInven();
        });

        _btnBuyMain.onClick.AddListener(() =>
        {
            _navi.ClickGotoSub();

            BTGameController.Instance.m_myDeckC.ClickGotoSub();
        });

        // The deck-add and inventory-add buttons only call m_myDeckC.ClickGotoInven, without
        // switching the local NaviMianSub view.
        _btnDeckAddMain.onClick.AddListener(() => 
        {
            BTGameController.Instance.m_myDeckC.ClickGotoInven();
        });

        _btnInvenShop.onClick.AddListener(() =>
        {
            _navi.ClickGotoInven();

            BTGameController.Instance.m_myDeckC.ClickGotoInven();
        });

        _btnRefreshShop.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_myDeckC.ClickRefreshToken();
        });

        _btnDeckAddShop.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_myDeckC.ClickGotoInven();
        });

        _btnExitShop.onClick.AddListener(() =>
        {
            _navi.ClickGotoMain();

            BTGameController.Instance.m_myDeckC.ClickGotoMain();
        });

        // Sorting only asks the controller to toggle; the arrow image changes only through
        // SortUpDown.
        _btnSortInven.onClick.AddListener(() => 
        {
            BTGameController.Instance.m_myDeckC.ClickChangeSortUpDown();
        });

        _btnDeckAddInven.onClick.AddListener(() => 
        {
            BTGameController.Instance.m_myDeckC.ClickGotoInven();
        });

        _btnInvenAddInven.onClick.AddListener(() =>
        {
            BTGameController.Instance.m_myDeckC.ClickGotoInven();
        });

        _btnExitInven.onClick.AddListener(() =>
        {
            _navi.ClickGotoMain();

            BTGameController.Instance.m_myDeckC.ClickGotoMain();
        });
    }
}
