/*
 * Holds two plain data classes that describe a modal panel with a title, a question and up to two
 * labelled buttons. It also holds NaviMianSub, which keeps one of three child views visible. The
 * main view is required; the sub and inventory views are optional and are skipped when unassigned.
 */
using UnityEngine.UI;
using UnityEngine;

public class EventButtonDetails
{
    public string buttonTitle;
    public UnityEngine.Events.UnityAction action;
}
// Class to hold the Modal details to show
public class ModalPanelDetails
{
    public string title;
    public string question;
    public EventButtonDetails detailBtn1;
    public EventButtonDetails detailBtn2;
}

public class NaviMianSub : MonoBehaviour
{
    private bool _isStarted;

    public GameObject _mainGo;
    public GameObject _subGo;
    public GameObject _invenGo;

    void Start()
    {
        _isStarted = true;

        _mainGo.SetActive(true);
        if (_subGo)
        {
            _subGo.SetActive(false);
        }
        if(_invenGo)
        {
            _invenGo.SetActive(false);
        }
    }

    /// <summary>
    /// On re-enable the view resets to main; before Start it returns early, since Start makes the
    /// same reset.
    /// </summary>
    void OnEnable()
    {
        if (!_isStarted)
        {
            return;
        }

        _mainGo.SetActive(true);
        if (_subGo)
        {
            _subGo.SetActive(false);
        }
        if (_invenGo)
        {
            _invenGo.SetActive(false);
        }
    }

    public void ClickGotoMain()
    {
        _mainGo.SetActive(true);

        if (_subGo)
        {
            _subGo.SetActive(false);
        }
        if (_invenGo)
        {
            _invenGo.SetActive(false);
        }
    }

    /// <summary>
    /// Without a sub view, this hides main and leaves nothing shown.
    /// </summary>
    public void ClickGotoSub()
    {
        _mainGo.SetActive(false);

        if (_subGo)
        {
            _subGo.SetActive(true);
        }
        if (_invenGo)
        {
            _invenGo.SetActive(false);
        }

    }

    public void ClickGotoInven()
    {
        _mainGo.SetActive(false);

        if (_subGo)
        {
            _subGo.SetActive(false);
        }
        if (_invenGo)
        {
            _invenGo.SetActive(true);
        }
    }
}
