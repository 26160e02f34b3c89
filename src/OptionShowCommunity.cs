/*
 * Gives this object's Button one click handler that reads the saved "lang" preference (default 0)
 * and opens one web page for LANGUAGE.KOREA and a different one for any other language.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionShowCommunity : MonoBehaviour
{
    void Start()
    {
        var btn = GetComponent<Button>();

        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => 
        {
            var lang = (LANGUAGE)PlayerPrefs.GetInt("lang", 0);
            if (lang == LANGUAGE.KOREA)
                Application.OpenURL("http://cafe.community.example/game.cafe");
            else
                Application.OpenURL("https://social.example/GamePage");
        });
    }
}
