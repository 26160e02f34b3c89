/*
 * On Start, replaces this object's Button click handlers with one that asks BTPlayGameManager to
 * show achievements.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionShowAchievement : MonoBehaviour
{
    void Start()
    {
        var btn = GetComponent<Button>();

        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => 
        {
            BTPlayGameManager.Instance.ShowAchievement();
        });
    }
}
