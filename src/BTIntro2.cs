/*
 * Second intro page. Init stores the scene loader, binds Next to the third page and binds Previous
 * to the first, clearing old listeners so repeated Init calls never stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTIntro2 : MonoBehaviour 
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
            _sceneLoader.DoIntro3();
        });

        _btnPrev.onClick.RemoveAllListeners();
        _btnPrev.onClick.AddListener(() =>
        {
            _sceneLoader.DoIntro1();
        });
    }
}
