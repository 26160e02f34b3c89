/*
 * Third intro page. Init keeps the scene loader, binds Next to the fourth page and binds Previous
 * to the second, clearing earlier listeners first so handlers never stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTIntro3 : MonoBehaviour 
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
            _sceneLoader.DoIntro4();
        });

        _btnPrev.onClick.RemoveAllListeners();
        _btnPrev.onClick.AddListener(() =>
        {
            _sceneLoader.DoIntro2();
        });
    }
}
