using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an hours-minutes-seconds time with no label. A negative value clears it.
/// </summary>
public class TimeChangeReciever : BTValueReciever 
{
    private Text _tTime;
    private bool _isStarted = false;

    /// <summary>
    /// The Text is cached in Awake, so Notify works even if it is called before Start.
    /// </summary>
    void Awake()
    {
        _tTime = GetComponent<Text>();
        _tTime.text = string.Empty;
    }

    void Start()
    {

        BTValueChangeDetector.Instance.Regist((int)_category + _subKey , this);
        _isStarted = true;
    }

    void OnEnable()
    {
        // Skips the first enable, which comes before registration, and clears stale text on later
        // enables.
        if (!_isStarted)
            return;
        _tTime.text = string.Empty;
    }

    public override void Notify(int value)
    {
        if (value >= 0)
        {
            _tTime.text = BTFormatter.GetFormatedTimeHMS(value);
        }
        else
        {
            _tTime.text = string.Empty;
        }
    }
}
