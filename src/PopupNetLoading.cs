/*
 * Shows a network-wait overlay whose spinner turns every frame and whose message and backdrop step
 * up through four levels the longer it stays visible. OnEnable zeroes the timer and shows level 0.
 * Update then moves to level 1 after 6 seconds, level 2 after a further 12 seconds and level 3
 * after a further 20 seconds, zeroing the timer at each step.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;

public class PopupNetLoading : MonoBehaviour
{
    public Transform _tr;
    int _levShow;
    /// <summary>
    /// Seconds spent at the current level. It is measured against unscaled game time, so slow
    /// motion does not stretch the delays.
    /// </summary>
    float _elapsedTIme;
    public UnityEngine.UI.Text _txtWaiting;
    public UnityEngine.UI.Image _smallBG;
    public UnityEngine.UI.Image _BG;

    void Start()
    {
    }

    void Update()
    {
        // A negative z step turns the spinner clockwise at 180 degrees per second.
        _tr.Rotate(new Vector3(0f, 0f, -180f * Time.deltaTime));
        // Dividing by timeScale undoes the scaling in deltaTime; at timeScale 0.5, a deltaTime of
        // 0.01 counts as 0.02. The zero case is split off so it never divides by zero.
        if (Time.timeScale == 0f)
            _elapsedTIme += Time.deltaTime;
        else
            _elapsedTIme += Time.deltaTime / Time.timeScale;

        if (_levShow == 0 && _elapsedTIme > 6f)
        {
            ShowLevel(1);
            _elapsedTIme = 0f;
        }
        else if (_levShow == 1 && _elapsedTIme > 12f)
        {
            ShowLevel(2);
            _elapsedTIme = 0f;
        }
        else if (_levShow == 2 && _elapsedTIme > 20f)
        {
            ShowLevel(3);
            _elapsedTIme = 0f;
        }
    }

    void OnEnable()
    {
        _elapsedTIme = 0f;
        ShowLevel(0);
    }
    /// <summary>
    /// Level 0 shows only the small dimmed box and no text. Levels 1 to 3 hide that box and darken
    /// the full backdrop from alpha 0.5 to 0.8, each with a longer-wait message. Update has no step
    /// past level 3. Any level outside 0 to 3 changes only the text.
    /// </summary>
    void ShowLevel(int lev)
    {
        _levShow = lev;
        switch(lev)
        {
            case 0:
                _txtWaiting.text = string.Empty;
                _smallBG.color = new Color(0f, 0f, 0f, 0.5f);
                _BG.color = Color.clear;
                break;
            case 1:
                _txtWaiting.text = BTDataManager.Instance.GetLocalizedString("uiNetWaiting");
                _BG.color = new Color(0f, 0f, 0f, 0.5f);
                _smallBG.color = Color.clear;
                break;
            case 2:
                _txtWaiting.text = BTDataManager.Instance.GetLocalizedString("uiNetWaitingDelayed");
                _BG.color = new Color(0f, 0f, 0f, 0.6f);
                _smallBG.color = Color.clear;
                break;
            case 3:
                _txtWaiting.text = BTDataManager.Instance.GetLocalizedString("uiNetWaitingLast");
                _BG.color = new Color(0f, 0f, 0f, 0.8f);
                _smallBG.color = Color.clear;
                break;
            default:
                _txtWaiting.text = "loading...";
                break;
        }
    }
}
