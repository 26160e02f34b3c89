/*
 * Drives the stage transition screen: each floor change saves the new floor to BTLocalUser and
 * starts a curtain fade. Update runs a small state machine in which the curtain fades in over two
 * seconds and may hold a skip notice for three more. It then fires onCurtainClose and fades back
 * out before hiding itself. Listeners of onCurtainClose therefore run while the screen is fully
 * covered.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BTFloorController : MonoBehaviour
{
	private const float TIME_CURTAIN = 2.0f;

	public Image _curtainImg;
	public Text _floorT;
	public Image _panelHead;

	public Button _btnPvp;

	public Image _panelSkip;
	public Text _tSkipTitle;
	public Text _tSkipDesc;

	public UnityEvent onCurtainClose = new UnityEvent();

	/// <summary>
	/// Curtain phase flags: closing runs first, and opening starts only once closing ends.
	/// </summary>
	private bool _isClosing;
	private bool _isOpening;
	private float _elapsedTime;
	private float _elapsedTimeForSkip;

	/// <summary>
	/// Set when GoNextFloor skips a floor, so the curtain stays closed while the skip panel shows.
	/// </summary>
	private bool _isStageSkip = false;
	private bool _isShowingSkip = false;
	
	public void Init() {
		_isClosing = false;
		_isOpening = false;

		_isStageSkip = false;
		_isShowingSkip = false;

		_floorT.text = string.Format("STAGE {0}", BTLocalUser.Instance.GetCurrentFloor());

		_panelSkip.gameObject.SetActive(false);
		_tSkipTitle.text = string.Empty;
		_tSkipDesc.text = string.Empty;
	}

	public void RebirthFloor(int resetStage = 1) {
		BTLocalUser.Instance.ClearFloor(resetStage);
		BTLocalUser.Instance.SaveMB();

		DisplayNewFloor();
	}

	/// <summary>
	/// Skip chance in percent is twice the purchase count of shop item 9. With 10 bought the chance
	/// is 20, and a roll of 0 to 99 below 20 advances two floors instead of one.
	/// </summary>
	public void GoNextFloor() {
		int floor = BTLocalUser.Instance.GetCurrentFloor();

        int numSub = BTLocalUser.Instance.GetNumBuyShopItem(9);
        int cvtNumSub = numSub * 2;
        int ranNum = Random.Range(0, 100);
		if(ranNum < cvtNumSub) {
			floor++;
			_isStageSkip = true;
		}

		floor++;
		
		BTLocalUser.Instance.SetCurrentFloor(floor);
		
		// Raises the run's best stage when the new floor passes it.
		int maxStage = BTLocalUser.Instance.GetMaxThisTimeStage();
		if(maxStage < floor) {
			BTLocalUser.Instance.SetMaxThisTimeStage(floor);
		}

		BTLocalUser.Instance.SaveMB();

        DisplayNewFloor();
	}

	/// <summary>
	/// Clears any pending skip and steps back one floor, never going below 1.
	/// </summary>
	public void GoPrevFloor() {
		_isStageSkip = false;
        

		int floor = BTLocalUser.Instance.GetCurrentFloor();
		if(floor <= 1) {
			floor = 1;
		} else {
			floor--;
        }
		
		BTLocalUser.Instance.SetCurrentFloor(floor);
		BTLocalUser.Instance.SaveMB();

		DisplayNewFloor();
	}

	public void GoCurrentFloor() {
		int floor = BTLocalUser.Instance.GetCurrentFloor();
		
		BTLocalUser.Instance.SetCurrentFloor(floor);
		BTLocalUser.Instance.SaveMB();

		DisplayNewFloor();
	}

	/// <summary>
	/// Raises only the max stage, and only when floor is above the current one; the current floor
	/// is left as it was.
	/// </summary>
	public void Test_GoFloor(int floor) {
		int prevFloor = BTLocalUser.Instance.GetCurrentFloor();
		if(prevFloor < floor) {
			BTLocalUser.Instance.SetMaxThisTimeStage(floor);
		}

		BTLocalUser.Instance.SaveMB();

		DisplayNewFloor();
	}

	public void ActiveHeadPanel(bool isOn) {
		_panelHead.gameObject.SetActive(isOn);
		_btnPvp.gameObject.SetActive(isOn);
	}
	
	/// <summary>
	/// Restarts the closing phase at zero elapsed time, so the next Update sets alpha near 0 and
	/// fades in from there.
	/// </summary>
	void DisplayNewFloor() {
		_isClosing = true;
		_isOpening = false;

		_curtainImg.gameObject.SetActive(true);
		_elapsedTime = 0.0f;

		int floor = BTLocalUser.Instance.GetCurrentFloor();
		_floorT.text = string.Format("STAGE {0}", floor);
	}
	
	void Update() {
		if(_isClosing) {
			Color color = _curtainImg.color;
			_elapsedTime += Time.deltaTime;
			// Lerp clamps its ratio, so alpha stays at 1 after two seconds and this branch keeps
			// running while the skip panel shows.
			float ratio = _elapsedTime/TIME_CURTAIN;
			float alpha = Mathf.Lerp(0.0f, 1.0f, ratio);
			_curtainImg.color = new Color(color.r, color.g, color.b, alpha);
			if(alpha > 0.999f) {
				if(_isStageSkip) {
					if(_isShowingSkip == false) {
						_elapsedTimeForSkip = 0.0f;
                        
						_isShowingSkip = true;
						_panelSkip.gameObject.SetActive(true);

                        int numSub = BTLocalUser.Instance.GetNumBuyShopItem(9);
                        int cvtNumSub = numSub * 2;

                        // Shows the same percent GoNextFloor used, computed again from the
                        // purchase count.
                        string str = string.Format("{0}(<color=#851111FF>{1}%</color>)", BTDataManager.Instance.GetLocalizedString("uiSkipTitle"), cvtNumSub);
						_tSkipTitle.text = str;

						int floor = BTLocalUser.Instance.GetCurrentFloor();
						string desc = string.Format(BTDataManager.Instance.GetLocalizedString("uiSkipStage"), floor);
						_tSkipDesc.text = desc;
					}
				}

				// When the three-second notice ends, both skip flags clear and the next frame
				// takes the else path to fire onCurtainClose.
				if(_isShowingSkip) {
					_elapsedTimeForSkip += Time.deltaTime;
					if(_elapsedTimeForSkip > 3.0f) {
						_isStageSkip = false;
						_isShowingSkip = false;
					}
				} else {
					_isClosing = false;
					onCurtainClose.Invoke();

					_isOpening = true;
					_elapsedTime = 0.0f;
				}
			}
		} else if(_isOpening) {
			// Hides the skip panel on every opening frame until the fade ends.
			_panelSkip.gameObject.SetActive(false);

			Color color = _curtainImg.color;
			_elapsedTime += Time.deltaTime;
			float ratio = _elapsedTime/TIME_CURTAIN;
			float alpha = Mathf.Lerp(1.0f, 0.0f, ratio);
			_curtainImg.color = new Color(color.r, color.g, color.b, alpha);
			if(alpha < 0.001f) {
				_isOpening = false;
				_curtainImg.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rebirth needs floor 30 or higher, or a common popup is shown. Once the floor is met, the
	/// rebirth popup opens only if the FIRST_STAGE50 tutorial is done; otherwise nothing happens.
	/// </summary>
	public void ClickRebirthButton()
    {
        int curFloor = BTLocalUser.Instance.GetCurrentFloor();
        bool isCurFloorOK = curFloor >= 30;
        if(isCurFloorOK == false)
        {
            PopupManager.Instance.Show(POPUP.COMMON, 0, 39, null);
            return;
        }

        bool isTutorialDone = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
        if(isTutorialDone)
        {
            PopupManager.Instance.Show(POPUP.REBIRTH, 0, 0, null);
        }
        else
        {
            return;
        }
    }
}
