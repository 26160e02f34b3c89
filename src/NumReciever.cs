/*
 * Shows the value it receives as plain text, registering under its category plus sub key when it
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumReciever : BTValueReciever 
{
    private Text _txt;


    void Start()
    {
        _txt = GetComponent<Text>();

        BTValueChangeDetector.Instance.Regist((int)_category + _subKey , this);
    }

    public override void Notify(int value)
    {
        _txt.text = string.Format("{0}", value);
    }
}
