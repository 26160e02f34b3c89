/*
 * On Start, replaces the Text on this GameObject with the localized string for _key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour 
{
    private Text _text;
    public string _key;

    // Use this for initialization
    void Start () 
    {
        _text = GetComponent<Text>();
        _text.text = BTDataManager.Instance.GetLocalizedString(_key);
    }
}
