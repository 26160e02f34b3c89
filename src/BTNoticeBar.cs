/*
 * Cycles random localized tips through a scrolling notice bar, run as a state machine from Update.
 * StartNewNotice places the text one screen width to the right. Update then eases it in (START),
 * holds it (STOP), scrolls it if it is wider than the screen (SLIDE), fades it (END), waits
 * (FINISH) and starts the next tip. A touch on the text switches to MANUAL, which holds before
 * fading. The single elapsedTime timer is shared by all states and is reset on each transition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BTNoticeBar : MonoBehaviour
{
    const float TIME_STOP = 4f;
    const float TIME_MANUAL = 5f;
    const float TIME_FINISH = 1f;

    public ScrollRect _scroll;
    public Text _text;

    public Image _content;

    private float _ww = 0f;
    private float _widthText = 0f;

    enum MODE_ANI
    {
        START,
        STOP,
        SLIDE,
        END,
        FINISH,
        MANUAL,
        MAX,
    }
    MODE_ANI _mode;

    // Use this for initialization
	void Start ()
	{
        StartNewNotice();
    }

    void StartNewNotice()
    {
        // Range with int arguments excludes the upper bound, so keys tip0 to tip40 are picked.
        int idx = Random.Range(0, 41);
        _text.text = BTDataManager.Instance.GetLocalizedString(string.Format("tip{0}", idx));

        _ww = Screen.width;

        // 텍스트 바깥쪽에서 시작
        _text.rectTransform.offsetMin = new Vector2(_ww, 0f);

        _text.color = Color.white;
        _scroll.content.anchoredPosition = Vector2.zero;

        _mode = MODE_ANI.START;
        elapsedTime = 0f;

        int length = _text.text.Length;
        // Width is estimated as one screen width per 40 characters: an 80-character tip on an
        // 800-pixel screen gives 1600.
        _widthText = _ww*length/40f;

        _text.rectTransform.offsetMax = new Vector2(_widthText, 0f);
    }
	
    float elapsedTime = 0f;

	// Update is called once per frame
	void Update ()
    {
        // Only on-screen states accept a touch, only the first touch is tested, and only when the
        // topmost UI raycast hit is the text itself.
        if (_mode == MODE_ANI.STOP || _mode == MODE_ANI.SLIDE || _mode == MODE_ANI.END || _mode == MODE_ANI.MANUAL)
        {
            if (Input.touchCount > 0)
            {
                PointerEventData pointerData = new PointerEventData(EventSystem.current);

                Touch touch = Input.GetTouch(0);
                pointerData.position = touch.position;
                List<RaycastResult> hitObjects = new List<RaycastResult>();
                EventSystem.current.RaycastAll(pointerData, hitObjects);

                if (hitObjects.Count > 0)
                {
                    RaycastResult hitResult = hitObjects[0];
                    if (hitResult.gameObject == _text.gameObject)
                    {
                        // A finger held on the text resets the timer every frame, so the hold
                        // lasts until TIME_STOP seconds after release; a fading text is also made
                        // fully opaque again.
                        _mode = MODE_ANI.MANUAL;
                        elapsedTime = 0f;

                        _text.color = Color.white;
                    }
                }
            }
        }

        switch (_mode)
        {
            case MODE_ANI.START:
            {
                Vector2 sp = _text.rectTransform.offsetMin;
                // Each frame moves a fixed fraction of the remaining distance, easing out; the
                // state ends once the text is within one pixel of the left edge.
                float x = Mathf.Lerp(sp.x, 0f, Time.deltaTime*2.5f);

                _text.rectTransform.offsetMin = new Vector2(x, 0f);
                _text.rectTransform.offsetMax = new Vector2(x + _widthText, 0f);

                if (x < 1f)
                {
                    _mode = MODE_ANI.STOP;
                    elapsedTime = 0f;
                }
                }
                break;

            case MODE_ANI.STOP:
            {
                        elapsedTime += Time.deltaTime;
                        if (elapsedTime > TIME_STOP)
                        {
                            // Text no wider than the screen skips scrolling and goes straight to
                            // the fade.
                            if (_widthText > _ww)
                            {
                                _mode = MODE_ANI.SLIDE;
                            }
                            else
                            {
                                _mode = MODE_ANI.END;
                            }
                            elapsedTime = 0f;
                        }
                    }
                break;

            case MODE_ANI.SLIDE:
                {
                    elapsedTime += Time.deltaTime;

                    // Scrolls past the overflow plus a quarter screen. For 1600 wide on an 800
                    // screen, extra is 1600 - 800 + 200 = 1000, reached linearly over 10 seconds.
                    float extra = _widthText - _ww + _ww * 0.25f;

                    float x = Mathf.Lerp(0f, extra*-1f, elapsedTime/10f);

                    Vector2 ap = _scroll.content.anchoredPosition;
                    ap.x = x;
                    _scroll.content.anchoredPosition = ap;

                    if (elapsedTime > 10f)
                    {
                        _mode = MODE_ANI.END;
                        elapsedTime = 0f;
                    }
                }
                break;

            case MODE_ANI.END:
            {
                        // The timer advances at half speed, so alpha falls from 1 to 0 over about
                        // two seconds.
                        elapsedTime += Time.deltaTime/2f;

                        float a = Mathf.Lerp(1f, 0f, elapsedTime);
                        Color color = _text.color;
                        color.a = a;
                        _text.color = color;

                        if (elapsedTime > TIME_FINISH)
                        {
                            _mode = MODE_ANI.FINISH;
                            elapsedTime = 0f;
                        }
                    }
                break;

            case MODE_ANI.MANUAL:
            {
                    elapsedTime += Time.deltaTime;
                    if (elapsedTime > TIME_STOP)
                    {
                        _mode = MODE_ANI.END;
                        elapsedTime = 0f;
                    }
                }
                break;

            case MODE_ANI.FINISH:
            {
                        elapsedTime += Time.deltaTime;
                        if (elapsedTime > TIME_FINISH)
                        {
                            // StartNewNotice resets the timer, content position and colour, so the
                            // cycle starts over.
                            StartNewNotice();
                        }
                    }
                break;
        }
	}
}
