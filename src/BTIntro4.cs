/*
 * Last intro page. Previous returns to the third page through the scene loader, while Next leaves
 * the loader's page flow altogether.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class BTIntro4 : MonoBehaviour 
{
    public Button _btnNext;
    public Button _btnPrev;

    private BTSceneLoader _sceneLoader;

    public void Init(BTSceneLoader sl)
    {
        _sceneLoader = sl;

        _btnNext.onClick.RemoveAllListeners();
        _btnNext.onClick.AddListener(() =>
        {
            // Stores the ShowIntro preference as 1 before loading the UI10 scene by name.
            PlayerPrefs.SetInt("ShowIntro", 1);
            SceneManager.LoadScene("UI10");
        });

        _btnPrev.onClick.RemoveAllListeners();
        _btnPrev.onClick.AddListener(() =>
        {
            _sceneLoader.DoIntro3();
        });
    }
}
