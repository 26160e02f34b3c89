/*
 * Drives the first scene. Start sets up push notifications, the game singletons, the title, a
 * hidden exit popup and an Android signature string, then sends a start request with that string.
 * NotifyReq handles the START_FIRST result in one of three ways: it shows one of two error popups,
 * it shows the first intro screen, or it loads the "UI10" scene after a short wait. The four
 * DoIntro methods share the intro screens, which are built when first needed. Update toggles the
 * exit popup when Escape is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BTSceneLoader : MonoBehaviour {
	/// <summary>
	/// Minimum seconds between Escape toggles; Update compares the accumulated elapsedTimeKey
	/// against it.
	/// </summary>
	private const float DELAY_KEY_PRESS = 0.3f;

	public Image _panelIntro;
	public Image _box;
	public GameObject _uiGo;
	public GameObject _resourceLoadingGO;
	public GameObject _titleGO;

	/// <summary>
	/// Intro screens are built on first use by the matching DoIntro method and kept afterwards;
	/// after any DoIntro call, at most one of them is active.
	/// </summary>
	private GameObject _intro1GO;
	private GameObject _intro2GO;
	private GameObject _intro3GO;
	private GameObject _intro4GO;
	/// <summary>
	/// Error popups are built on first use and reused on later errors.
	/// </summary>
	private GameObject _uiNetStartGO;
	private GameObject _uiNetUnknownErrorStartGO;
	/// <summary>
	/// Created in Start; Update reads it without a null check, so Start must run first.
	/// </summary>
	private GameObject _exitGO;
	private GameObject _failLoginGO;

	/// <summary>
	/// The current Android activity, fetched in Start and handed to the signature check plugin.
	/// </summary>
	AndroidJavaObject activityContext;

	/// <summary>
	/// Seconds since the last Escape toggle, incremented every frame by Update.
	/// </summary>
	private float elapsedTimeKey;

	// Use this for initialization
	void Start () {
		OneSignal.Init ("ONESIGNAL_APP_ID", "GOOGLE_PROJECT_NUMBER", HandleNotification);
		OneSignal.EnableInAppAlertNotification (false);

		BTPlayGameManager.Instance.Init ();
		BTLocalUser.Instance.AbleSaveData ();
		// Reads the saved language as an int. With no saved value, the default -1 is cast and
		// compared, so the title shows only when the stored value equals KOREA.
		LANGUAGE lang = (LANGUAGE)PlayerPrefs.GetInt ("lang", -1);		
		if (lang == LANGUAGE.KOREA) {
			_titleGO.SetActive(true);
		} else {
			_titleGO.SetActive(false);
		}
		_resourceLoadingGO.SetActive (false);
		// Builds the exit popup once under _uiGo and stretches it to fill that parent (anchors 0
		// to 1, zero offsets). It stays hidden until Escape is pressed.
		if (_exitGO == null) {
			_exitGO = Instantiate (Resources.Load ("UI/Popup/Exit")) as GameObject;
			_exitGO.transform.SetParent (_uiGo.transform);
			_exitGO.transform.localScale = new Vector3 (1f, 1f, 1f);
			Image tempImg = _exitGO.GetComponent<Image> ();
			tempImg.rectTransform.anchorMin = new Vector2 (0f, 0f);
			tempImg.rectTransform.anchorMax = new Vector2 (1f, 1f);
			tempImg.rectTransform.offsetMin = new Vector2 (0f, 0f);
			tempImg.rectTransform.offsetMax = new Vector2 (0f, 0f);

			_exitGO.SetActive (false);
		}

		// Android 싸인 암호 이중체크
		string sign = string.Empty;
		// The using blocks dispose the Java class handles; the activity object itself is kept in
		// activityContext.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) { 
			activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		using( var pluginClass = new AndroidJavaClass("com.cynefen.btplugin.Say") ){
			if(pluginClass != null) {
				sign = pluginClass.CallStatic<string>("checkSignature", activityContext);
			}
		}
		// Sends the start request with the signature string and registers this object for
		// START_FIRST results; NotifyReq is the public handler that checks for that request.
		BTLambdaAPI.Instance.CallStartFirst (sign);
		BTLambdaAPI.Instance.RegistNotifyRequest (BT_REQUEST.START_FIRST, this.gameObject);
	}

	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
	}

	/// <summary>
	/// Handles a request result dictionary. The "req" entry selects the request, and for
	/// START_FIRST an "errorCode" key means failure. Code 1 shows the network error popup with
	/// "errorMsg" as its text; any other code shows the unknown error popup. With no errorCode, the
	/// loading view replaces the box and the saved ShowIntro value picks the path. A value of 0,
	/// which is also the default when unset, starts the intro at screen 1; any other value loads
	/// the next scene after 0.04 seconds.
	/// </summary>
	public void NotifyReq(System.Collections.IDictionary dict){
		// Convert.ToInt32 accepts boxed numbers or numeric strings, so "req" may arrive as either.
		BT_REQUEST req = (BT_REQUEST)System.Convert.ToInt32(dict["req"]);
		if (req == BT_REQUEST.START_FIRST) {
			if (dict.Contains("errorCode")) {
				int code = System.Convert.ToInt32(dict["errorCode"]);
				if (code == 1) { // 통신불량
					string strError = System.Convert.ToString(dict["errorMsg"]);
					HandleStartNetError(strError);
				}
				else {
					HandleStartNetUnknownError();
				}
			}
			else {
				_resourceLoadingGO.SetActive(true);
				_box.gameObject.SetActive(false);
				BTLocalUser.Instance.AbleSaveData();
				int currIntroIdx = PlayerPrefs.GetInt("ShowIntro", 0);
				if (currIntroIdx == 0) {
					DoIntro1();
				}
				else {
					StartCoroutine(WaitAndLoadScene(0.04f));
				}
			}
		}
	}

	/// <summary>
	/// Shows the network error popup with ss as its description, creating it under _uiGo on the
	/// first call. SetAsLastSibling moves it to the end of its siblings so it draws above them.
	/// </summary>
	public void HandleStartNetError(string ss){
		if (_uiNetStartGO == null) {
			_uiNetStartGO = Instantiate (Resources.Load ("UI/Common/NetErrorStart")) as GameObject;
			_uiNetStartGO.transform.SetParent (_uiGo.transform);
			_uiNetStartGO.transform.localScale = new Vector3 (1f, 1f, 1f);
			Image temp = _uiNetStartGO.GetComponent<Image>();
			temp.rectTransform.anchorMin = new Vector2 (0f, 0f);
			temp.rectTransform.anchorMax = new Vector2 (1f, 1f);
			temp.rectTransform.offsetMin = new Vector2 (0f, 0f);
			temp.rectTransform.offsetMax = new Vector2 (0f, 0f);
		}
	
		LogPopupStartError startError = _uiNetStartGO.GetComponent<LogPopupStartError>();
		startError._desc.text = ss;
		_uiNetStartGO.SetActive(true);
		_uiNetStartGO.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Works like HandleStartNetError, but with its own popup and no message text.
	/// </summary>
	public void HandleStartNetUnknownError(){
		if (_uiNetUnknownErrorStartGO == null) {
			_uiNetUnknownErrorStartGO = Instantiate (Resources.Load ("UI/Common/NetUnknownErrorStart")) as GameObject;
			_uiNetUnknownErrorStartGO.transform.SetParent (_uiGo.transform);
			_uiNetUnknownErrorStartGO.transform.localScale = new Vector3 (1f, 1f, 1f);
			Image temp = _uiNetUnknownErrorStartGO.GetComponent<Image>();
			temp.rectTransform.anchorMin = new Vector2 (0f, 0f);
			temp.rectTransform.anchorMax = new Vector2 (1f, 1f);
			temp.rectTransform.offsetMin = new Vector2 (0f, 0f);
			temp.rectTransform.offsetMax = new Vector2 (0f, 0f);
		}
		_uiNetUnknownErrorStartGO.SetActive (true);
		_uiNetUnknownErrorStartGO.transform.SetAsLastSibling();
	}
	/// <summary>
	/// Waits waitTime seconds, then loads the "UI10" scene by name, replacing the current one.
	/// </summary>
	private IEnumerator WaitAndLoadScene(float waitTime){
		yield return new WaitForSeconds (waitTime);
		SceneManager.LoadScene ("UI10");
	}

	/// <summary>
	/// Shows intro screen 1 under _panelIntro, building it and calling its Init with this loader
	/// only on first use, then hides any other intro screens already built. DoIntro2 to DoIntro4
	/// follow the same pattern for their own screens.
	/// </summary>
	public void DoIntro1() {
		if (_intro1GO == null) {
			_intro1GO = Instantiate (Resources.Load ("UI/Intro/Intro 1")) as GameObject;
			_intro1GO.transform.SetParent (_panelIntro.transform);
			_intro1GO.transform.localScale = new Vector3 (1f, 1f, 1f);
			Image temp = _intro1GO.GetComponent<Image> ();
			temp.rectTransform.anchorMin = new Vector2 (0f, 0f);
			temp.rectTransform.anchorMax = new Vector2 (1f, 1f);
			temp.rectTransform.offsetMin = new Vector2 (0f, 0f);
			temp.rectTransform.offsetMax = new Vector2 (0f, 0f);

			BTIntro1 intro1 = _intro1GO.GetComponent<BTIntro1> ();
			intro1.Init (this);
		}

		// Screens that were never built are skipped by the null checks, so the intro can be
		// entered at any screen.
		_intro1GO.SetActive (true);
		if (_intro2GO != null) {
			_intro2GO.SetActive (false);
		}
		if (_intro3GO != null) {
			_intro3GO.SetActive (false);
		}
		if (_intro4GO != null) {
			_intro4GO.SetActive (false);
		}
	}

	public void DoIntro2() {
		if (_intro2GO == null) {
			_intro2GO = Instantiate (Resources.Load ("UI/Intro/Intro 2")) as GameObject;
			_intro2GO.transform.SetParent (_panelIntro.transform);
			_intro2GO.transform.localScale = new Vector3 (1f, 1f, 1f);
			Image temp = _intro2GO.GetComponent<Image> ();
			temp.rectTransform.anchorMin = new Vector2 (0f, 0f);
			temp.rectTransform.anchorMax = new Vector2 (1f, 1f);
			temp.rectTransform.offsetMin = new Vector2 (0f, 0f);
			temp.rectTransform.offsetMax = new Vector2 (0f, 0f);

			BTIntro2 intro2 = _intro2GO.GetComponent<BTIntro2> ();
			intro2.Init (this);
		}

		_intro2GO.SetActive (true);
		if (_intro1GO != null) {
			_intro1GO.SetActive (false);
		}
		if (_intro3GO != null) {
			_intro3GO.SetActive (false);
		}
		if (_intro4GO != null) {
			_intro4GO.SetActive (false);
		}
	}

	public void DoIntro3() {
		if (_intro3GO == null) {
			_intro3GO = Instantiate (Resources.Load ("UI/Intro/Intro 3")) as GameObject;
			_intro3GO.transform.SetParent (_panelIntro.transform);
			_intro3GO.transform.localScale = new Vector3 (1f, 1f, 1f);
			Image temp = _intro3GO.GetComponent<Image> ();
			temp.rectTransform.anchorMin = new Vector2 (0f, 0f);
			temp.rectTransform.anchorMax = new Vector2 (1f, 1f);
			temp.rectTransform.offsetMin = new Vector2 (0f, 0f);
			temp.rectTransform.offsetMax = new Vector2 (0f, 0f);

			BTIntro3 intro3 = _intro3GO.GetComponent<BTIntro3> ();
			intro3.Init (this);
		}

		_intro3GO.SetActive (true);
		if (_intro2GO != null) {
			_intro2GO.SetActive (false);
		}
		if (_intro1GO != null) {
			_intro1GO.SetActive (false);
		}
		if (_intro4GO != null) {
			_intro4GO.SetActive (false);
		}
	}

	public void DoIntro4() {
		if (_intro4GO == null) {
			_intro4GO = Instantiate (Resources.Load ("UI/Intro/Intro 4")) as GameObject;
			_intro4GO.transform.SetParent (_panelIntro.transform);
			_intro4GO.transform.localScale = new Vector3 (1f, 1f, 1f);
			Image temp = _intro4GO.GetComponent<Image> ();
			temp.rectTransform.anchorMin = new Vector2 (0f, 0f);
			temp.rectTransform.anchorMax = new Vector2 (1f, 1f);
			temp.rectTransform.offsetMin = new Vector2 (0f, 0f);
			temp.rectTransform.offsetMax = new Vector2 (0f, 0f);

			BTIntro4 intro4 = _intro4GO.GetComponent<BTIntro4> ();
			intro4.Init (this);
		}

		_intro4GO.SetActive (true);
		if (_intro2GO != null) {
			_intro2GO.SetActive (false);
		}
		if (_intro3GO != null) {
			_intro3GO.SetActive (false);
		}
		if (_intro1GO != null) {
			_intro1GO.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {
		// Time accumulates every frame, not only while Escape is held.
		elapsedTimeKey += Time.deltaTime;

		// GetKey is true on every frame the key is held, so holding Escape toggles the popup about
		// every 0.3 seconds. For example, a one-second hold after a long idle toggles it at about
		// 0, 0.3, 0.6 and 0.9 seconds, leaving it in its starting state.
		if (Input.GetKey(KeyCode.Escape) && elapsedTimeKey >= DELAY_KEY_PRESS) {
			elapsedTimeKey = 0;

			// activeInHierarchy is also false when a parent is inactive; in that case the press
			// activates the popup itself.
			if (_exitGO.activeInHierarchy) {
				_exitGO.SetActive (false);
			} else {
				_exitGO.SetActive (true);
				_exitGO.transform.SetAsLastSibling ();
			}
		}
	}
}
