/*
 * First intro page: Init stores the scene loader and rebinds Next so it asks that loader for the
 * second page.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTIntro1 : MonoBehaviour 
{
    public Button _btnNext;

    private BTSceneLoader _sceneLoader;

    public void Init(BTSceneLoader sl)
    {
        _sceneLoader = sl;

        _btnNext.onClick.RemoveAllListeners();
        _btnNext.onClick.AddListener(() =>
        {
            _sceneLoader.DoIntro2();
        });
    }
}
