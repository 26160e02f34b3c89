/*
 * Drives an HP slider from values in thousandths. Notify does nothing until Regist has been
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpReciever : BTValueReciever 
{
    private Slider _sliderHp;
    
    public bool _isStarted;


    void Start()
    {
        _sliderHp = GetComponent<Slider>();
        // The slider starts empty until the first value arrives.
        _sliderHp.value = 0f;
    }

    public override void Notify(int value)
    {
        if (_isStarted)
        {
            // 750 becomes 0.75, and 1000 fills the slider.
            float per = value/1000f;
            _sliderHp.value = per;
        }
    }

    public void Regist()
    {
        BTValueChangeDetector.Instance.Regist((int)_category + _subKey , this);
        _isStarted = true;
    }

    public void Unregist()
    {
        // Leaves _isStarted set, so a later direct Notify call still moves the slider.
        BTValueChangeDetector.Instance.UnRegist((int)_category + _subKey, this);
    }
}
