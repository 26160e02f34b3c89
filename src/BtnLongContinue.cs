using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Repeat button. After the pointer has been held past durationThreshold, it fires onLongPress
/// every _durClick seconds, and fires onLongFinish on release.
/// </summary>
public class BtnLongContinue : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Tooltip("Interval click")]
    public float _durClick;

    private bool isPointerDown;
    private float timePressStarted;
    private float _elasedTime;

    [Tooltip("How long must pointer be down on this object to trigger a long press")]
    public float durationThreshold = 1.0f;

    public UnityEvent onLongPress = new UnityEvent();
    public UnityEvent onLongFinish = new UnityEvent();

    void Update()
    {
        // If the pointer is down
        if (isPointerDown)
        {
            // Check if the pointer has been down for longer than the threshold
            if ((Time.time - timePressStarted) > durationThreshold)
            {
                // Time only accumulates after the threshold, so the first repeat comes at
                // threshold plus _durClick, e.g. 1.0 + 0.2 = 1.2 seconds.
                _elasedTime += Time.deltaTime;

                // If _durClick is 0 or less, this fires every frame.
                if (_elasedTime >= _durClick)
                {
                    _elasedTime = 0f;
                    // Do stuff for long pressing..
                    onLongPress.Invoke();
                }
            }
        }
    }

    #region IPointerDownHandler implementation
    public void OnPointerDown(PointerEventData eventData)
    {
        // Get the time the pointer went down
        timePressStarted = Time.time;
        isPointerDown = true;

        // reset event timer
        _elasedTime = 0f;
    }
    #endregion

    #region IPointerUpHandler implementation
    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        // Fires on every release, including short taps that never repeated.
        onLongFinish.Invoke();
    }
    #endregion
}
