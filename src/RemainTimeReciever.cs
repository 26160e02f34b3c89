using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a localized remaining-time label in hours, minutes and seconds. A negative value clears
/// the label.
/// </summary>
public class RemainTimeReciever : BTValueReciever 
{
    private Text _tTime;
    private bool _isStarted = false;

    void Start()
    {
        _tTime = GetComponent<Text>();
        _tTime.text = string.Empty;

        _isStarted = true;
        BTValueChangeDetector.Instance.Regist((int)_category + _subKey , this);
    }

    void OnEnable()
    {
        if (!_isStarted)
            return;
        // Clearing on re-enable keeps a stale time from showing until the next notification
        // arrives.
        _tTime.text = string.Empty;
    }

    /// <summary>
    /// A value of 0 still shows a time, and only a negative value blanks the text.
    /// </summary>
    public override void Notify(int value)
    {
        if (value >= 0)
        {
            _tTime.text = string.Format("{0}: {1}", BTDataManager.Instance.GetLocalizedString("uiRemainTime"), 
                                                    BTFormatter.GetFormatedTimeHMS(value));
        }
        else
        {
            _tTime.text = string.Empty;
        }
    }
}
