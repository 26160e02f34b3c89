/*
 * Base receiver that stores a category and a sub key, which subclasses add together to form their
 * registration key. Its default handlers just log the combined key and the value as an error.
 */
using UnityEngine;

public class BTValueReciever : MonoBehaviour 
{
    public VALUE_CHANGE_CATEGORY _category;

    public int _subKey;

    void Start()
    {
        
    }


    public virtual void Notify(int value)
    {
        Debug.LogError("Notify key:" + ((int)_category + _subKey) + " value: " + value);
    }
    public virtual void NotifyString(string value)
    {
        Debug.LogError("Notify key:" + ((int)_category + _subKey) + " value: " + value);
    }
}
