/*
 * Lets the player drag an orthographic camera across a map rectangle by touch. After release the
 * camera glides on with decaying momentum and then eases back inside a padded area. When no drag
 * or follow ban is active, it chases a target position fetched from BTGameController, using
 * look-ahead offsets and SmoothDamp. A touch that begins over a UI raycast hit is ignored until it
 * ends, and a release without dragging is passed on as a world-space tap. Update does nothing
 * until ResetMapInfo has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableCamera : MonoBehaviour
{
	/// <summary>
	/// This is a squared distance of 16 pixels, compared against squared distances so no square
	/// root is needed.
	/// </summary>
	private const float THRESHOLD_DRAG = 16f * 16f;
	private const float RATIO_DIVIDE_SCREEN = 0.45f;

	public int m_targetWidth = 640;
	public float m_pixelsToUnits = 100;

	public float m_widthMap;
	public float m_heightMap;
	public Vector2 m_mapCenter;

	public float m_paddingScrollPixel;
	public float m_sensibilityScrollMomentum0_1;
	public int m_targetHeight;

	private Camera m_camera;

	private bool m_isInited;
	private bool m_isValidate;

	/// <summary>
	/// These are the hard half-extents of travel. The visible pair below are the padded limits the
	/// camera eases back to after release.
	/// </summary>
	private float m_maxX;
	public float m_maxY;

	private float m_visibleMaxX;
	private float m_visibleMaxY;

	/// <summary>
	/// This multiplies Time.deltaTime in the momentum Lerp, so higher values stop a glide sooner.
	/// </summary>
	private float m_sensibilityScrollMomentum;

	private bool m_isTouching;
	private bool m_isScrolling;
	private bool m_isBanFollow;

	private bool m_isAutoScrollingX;
	private bool m_isAutoScrollingY;

	private bool m_isAdjustingX;
	private bool m_isAdjustingY;

	private Vector2 m_startPos;
	private Vector2 m_offsetPos;
	/// <summary>
	/// Holds the smoothed per-move drag delta, which is reused as momentum after release.
	/// </summary>
	private Vector2 m_accumlatedDelta;
	private int m_originFingerId;
	private bool m_isOnGUI;

	public Vector2 _posTarget;
	private Vector2 posLast;

	private Vector2 currentVelocity;
	private Vector2 lookAheadPos;
	private Vector2 lookUpDownPos;


	public float damping = 1f;
	public float lookAheadFactor = 3f;
	public float lookAheadReturnSpeed = 0.5f;
	public float lookAheadMoveThreshold = 0.1f;


	private void Start()
	{
		BTGameController.Instance.IsInited();
	}

	public void ResetMapInfo(float widthMap, float heightMap, Vector2 startPos)
	{
		resetMapInfo(new Vector2(0, 0), widthMap, heightMap, 40, 0.2f, startPos);
	}

	private void resetMapInfo(Vector2 mapCenter, float widthMap, float heightMap, float paddingPix, float sensibilityScrollMomentum0_1, Vector2 startPos)
	{
		if (paddingPix < 0 || sensibilityScrollMomentum0_1 < 0 || sensibilityScrollMomentum0_1 > 1f)
		{
			Debug.LogWarning("Please Check parameters up properly.");
		}

		if (!m_isInited)
		{
			Initialize();
		}

		m_mapCenter = new Vector2(mapCenter.x, mapCenter.y);
		m_heightMap = heightMap;
		m_widthMap = widthMap;
		m_paddingScrollPixel = paddingPix;
		m_sensibilityScrollMomentum0_1 = sensibilityScrollMomentum0_1;
		// A setting of 0 makes the Lerp factor clamp to 1, ending momentum in a single frame.
		// Otherwise the multiplier is 1 minus log base 1.4 of the setting, so 1 gives 1 and the
		// default 0.2 gives about 5.78.
		if (m_sensibilityScrollMomentum0_1 == 0)
		{
			m_sensibilityScrollMomentum = float.MaxValue;
		}
		else
		{
			m_sensibilityScrollMomentum = Mathf.Log(m_sensibilityScrollMomentum0_1, 1.4f) * -1 + 1;
		}

		// The view height is the width scaled to 45% of screen height. For example, width 640 on a
		// 1080x1920 screen gives 640 / 1080 * 864 = 512.
		float screenAreaSize = Screen.height * RATIO_DIVIDE_SCREEN;
		m_targetHeight = Mathf.RoundToInt(m_targetWidth / (float)Screen.width * screenAreaSize);
		// A map shorter than 760, or shorter than the view, is fitted to its own height instead.
		// The view widens to match and padding is dropped, so height 600 on that screen gives
		// width 750.
		if (m_targetHeight > m_heightMap || m_heightMap < 760)
		{
			m_targetHeight = (int)m_heightMap;
			m_targetWidth = Mathf.RoundToInt(m_targetHeight / screenAreaSize * Screen.width);
			m_paddingScrollPixel = 0;
		}
		// Sets half the view height in units: 512 / 100 / 2 = 2.56 in the example above.
		GetComponent<Camera>().orthographicSize = m_targetHeight / m_pixelsToUnits / 2;

		// Limits are computed first because SetCameraPosition clamps the start position to them.
		Reset_MinMaxXY();
		SetCameraPosition((Vector3)startPos);


		m_isValidate = true;

		_posTarget = BTGameController.Instance.GetPosZero(0);
		// SetPos is referenced only by this name string, so renaming it stops the target refresh.
		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "SetPos", 1f, true, null);
	}

	private void SetPos()
	{
		_posTarget = BTGameController.Instance.GetCameraPos();
	}

	private bool IsTouchStart()
	{
		if (Input.touchCount > 0)
		{
			return Input.GetTouch(0).phase == TouchPhase.Began;
		}

		if (Input.GetMouseButtonDown(0))
		{
			return true;
		}

		return false;
	}

	private bool IsTouchEnd()
	{
		if (Input.touchCount > 0)
		{
			Touch item = Input.GetTouch(0);
			if (item.phase == TouchPhase.Ended || item.phase == TouchPhase.Canceled)
			{
				return true;
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			return true;
		}

		return false;
	}

	private void Update()
	{
		if (!m_isValidate)
		{
			return;
		}

		if (IsMovingCameraForControll() == false)
		{
			var deltaDir = _posTarget - posLast;
			var deltaX = deltaDir.x;

			// A target step larger than the threshold sets an offset of lookAheadFactor in that
			// direction, so a +0.5 x step gives (3, 0). Smaller steps let the offset shrink toward
			// zero at lookAheadReturnSpeed units per second.
			bool isLookingAhead = Mathf.Abs(deltaX) > lookAheadMoveThreshold;
			if (isLookingAhead)
			{
				lookAheadPos = lookAheadFactor * Vector2.right * Mathf.Sign(deltaX);
			}
			else
			{
				lookAheadPos = Vector2.MoveTowards(lookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
			}

			var deltaY = deltaDir.y;
			bool isLookUpDown = Mathf.Abs(deltaY) > lookAheadMoveThreshold;
			if(isLookUpDown){
				lookUpDownPos = lookAheadFactor * Vector2.up * Mathf.Sign(deltaY);
			}
			else
			{
				lookUpDownPos = Vector2.MoveTowards( lookUpDownPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
			}

			Vector2 aheadTargetPos = _posTarget + lookAheadPos + lookUpDownPos;
			// SmoothDamp takes roughly damping seconds to reach the target. The result is then
			// clamped to the hard limits, with depth fixed at -500.
			Vector2 newPos = Vector2.SmoothDamp( new Vector2( this.transform.position.x, this.transform.position.y ), aheadTargetPos, ref currentVelocity, damping );
			newPos.x = Mathf.Clamp(newPos.x , -m_maxX, m_maxX);
			newPos.y = Mathf.Clamp(newPos.y , -m_maxY, m_maxY);
			this.transform.position = new Vector3(newPos.x, newPos.y, -500) ;

			posLast = _posTarget;
		}

		// While a touch that began on UI is held, all drag handling is skipped until that touch
		// ends.
		if (m_isOnGUI)
		{
			if (IsTouchEnd())
			{
				m_isOnGUI = false;
			}
			return;
		}

		if (IsTouchStart())
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			// Only touches are raycast against the UI; mouse clicks are not checked here.
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				data.position = touch.position;
				List<RaycastResult> results = new List<RaycastResult>();
				EventSystem.current.RaycastAll(data, results);
				if (results.Count > 0)
				{
					m_isOnGUI = true;
					return;
				}
			}
		}

		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			// When the tracked finger changes without a Began phase, ClickBegin restarts the drag
			// at the new finger's position so the next move does not jump.
			if (m_originFingerId != touch.fingerId)
			{
				m_originFingerId = touch.fingerId;
				if (touch.phase != TouchPhase.Began)
				{
					ClickBegin(touch.position);
				}
			}

			if (touch.phase == TouchPhase.Began)
			{
				ClickBegin(touch.position);
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				ClickMove(touch.position);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				ClickEnd(touch.position);
			}
		}

		Vector3 cameraPos = GetLogicPos();
		Vector2 newPos2D = new Vector2(cameraPos.x, cameraPos.y);
		bool isTransferred = false;
		// Each frame the momentum delta decays toward zero by Lerp and snaps to zero below 0.5,
		// and the camera moves opposite to it. For example, 10 with deltaTime 0.016 and multiplier
		// 5.78 becomes about 9.08.
		if (m_isAutoScrollingX)
		{
			float targetVal = m_accumlatedDelta.x;
			if (targetVal != 0)
			{
				if (targetVal > 0.5f || targetVal < -0.5f)
				{
					m_accumlatedDelta.x = Mathf.Lerp(targetVal, 0f, Time.deltaTime * m_sensibilityScrollMomentum);
				}
				else
				{
					m_accumlatedDelta.x = 0;
				}
				float delX = m_accumlatedDelta.x ;
				newPos2D.x = cameraPos.x - delX ;
				// Reaching a hard edge cancels the remaining momentum.
				if (newPos2D.x <= -m_maxX || newPos2D.x >= m_maxX)
				{
					m_accumlatedDelta.x = 0f;
				}
				newPos2D.x = Mathf.Clamp(newPos2D.x, -m_maxX, m_maxX);
			}
			else
			{
				m_isAutoScrollingX = false;
			}
			isTransferred = true;
		}
		else if (!m_isTouching)
		{
			bool isAdjustOver = false;
			if (m_isAdjustingX)
			{
				if (cameraPos.x < -m_visibleMaxX)
				{
					newPos2D.x = Mathf.Lerp(cameraPos.x, -m_visibleMaxX, Time.deltaTime * 5);
					if (newPos2D.x + 0.1f > -m_visibleMaxX)
					{
						newPos2D.x = -m_visibleMaxX;
					}
					isAdjustOver = true;
				}
				if (cameraPos.x > m_visibleMaxX)
				{
					newPos2D.x = Mathf.Lerp(cameraPos.x, m_visibleMaxX, Time.deltaTime * 5);
					if (newPos2D.x - 0.1f < m_visibleMaxX)
					{
						newPos2D.x = m_visibleMaxX;
					}
					isAdjustOver = true;
				}
			}
			if (isAdjustOver)
			{
				isTransferred = true;
			}
			else
			{
				m_isAdjustingX = false;
			}
		}

		// The Y axis repeats the X logic independently, so one axis can still glide while the
		// other eases back.
		if (m_isAutoScrollingY)
		{
			float targetVal = m_accumlatedDelta.y;
			if (targetVal != 0)
			{
				if (targetVal > 0.5f || targetVal < -0.5f)
				{
					m_accumlatedDelta.y = Mathf.Lerp(targetVal, 0f, Time.deltaTime * m_sensibilityScrollMomentum);
				}
				else
				{
					m_accumlatedDelta.y = 0;
				}
				float delY = m_accumlatedDelta.y ;
				newPos2D.y = cameraPos.y - delY ;
				if (newPos2D.y <= -m_maxY || newPos2D.y >= m_maxY)
				{
					m_accumlatedDelta.y = 0f;
				}
				newPos2D.y = Mathf.Clamp(newPos2D.y, -m_maxY, m_maxY);
			}
			else
			{
				m_isAutoScrollingY = false;
			}
			isTransferred = true;
		}
		else if (!m_isTouching)
		{
			bool isAdjustOver = false;
			if (m_isAdjustingY)
			{
				if (cameraPos.y < -m_visibleMaxY)
				{
					newPos2D.y = Mathf.Lerp(cameraPos.y, -m_visibleMaxY, Time.deltaTime * 5);
					if (newPos2D.y + 0.1f > -m_visibleMaxY)
					{
						newPos2D.y = -m_visibleMaxY;
					}
					isAdjustOver = true;
				}
				if (cameraPos.y > m_visibleMaxY)
				{
					newPos2D.y = Mathf.Lerp(cameraPos.y, m_visibleMaxY, Time.deltaTime * 5);
					if (newPos2D.y - 0.1f < m_visibleMaxY)
					{
						newPos2D.y = m_visibleMaxY;
					}
					isAdjustOver = true;
				}
			}
			if (isAdjustOver)
			{
				isTransferred = true;
			}
			else
			{
				m_isAdjustingY = false;
			}
		}

		// Position is written only when a momentum or easing branch ran; otherwise the follow
		// result stands.
		if (isTransferred)
		{
			SetLogicPos(new Vector3(newPos2D.x, newPos2D.y, cameraPos.z));
		}
	}

	/// <summary>
	/// Leaves m_isValidate false so that Update waits until resetMapInfo has set the limits.
	/// </summary>
	private void Initialize()
	{
		m_camera = GetComponent<Camera>();
		m_isInited = true;
		m_isValidate = false;

		m_isTouching = false;
		m_isScrolling = false;
		m_isBanFollow = false;

		m_isAutoScrollingX = false;
		m_isAutoScrollingY = false;

		m_isAdjustingX = false;
		m_isAdjustingY = false;

		float screenAreaSize = Screen.height * RATIO_DIVIDE_SCREEN;
		m_targetHeight = Mathf.RoundToInt(m_targetWidth / (float)Screen.width * screenAreaSize);
		m_camera.orthographicSize = m_targetHeight / m_pixelsToUnits / 2;

	}

	private void Reset_XY()
	{
		// Each limit is half the spare map size. Map width 1280 with view 640 gives 320, and with
		// padding 40 the visible limit is (1280 - 80 - 640) / 2 = 280.
		m_maxX = (m_widthMap - m_targetWidth) * 0.5f;
		m_maxY = (m_heightMap - m_targetHeight) * 0.5f;

		m_visibleMaxX = (m_widthMap - m_paddingScrollPixel * 2 - m_targetWidth) * 0.5f;
		m_visibleMaxX = Mathf.Round(m_visibleMaxX );

		// A map fitted to its height has no vertical slack, so its padded Y limit is 0.
		if (m_heightMap == m_targetHeight)
		{
			m_visibleMaxY = (m_heightMap - m_targetHeight) * 0.5f;
			m_visibleMaxY = Mathf.Round(m_visibleMaxY );
		}
		else
		{
			m_visibleMaxY = (m_heightMap - m_paddingScrollPixel * 2 - m_targetHeight) * 0.5f;
			m_visibleMaxY = Mathf.Round( m_visibleMaxY );
		}
	}

	private void Reset_MinMaxXY()
	{
		Reset_XY();

		Vector3 cameraPos = GetLogicPos();

		cameraPos.x = Mathf.Clamp(cameraPos.x, -m_maxX, m_maxX);
		cameraPos.y = Mathf.Clamp(cameraPos.y, -m_maxY , m_maxY );
		SetLogicPos(cameraPos);
	}

	private void SetCameraPosition(Vector3 newPos )
	{
		// Clamps the absolute position, unlike the helpers below, which offset by m_mapCenter.
		newPos.x = Mathf.Clamp(newPos.x , -m_maxX, m_maxX);
		newPos.y = Mathf.Clamp(newPos.y , -m_maxY, m_maxY);

		transform.position = new Vector3( newPos.x, newPos.y, -500);
	}

	//relative to m_mapCenter
	private void SetLogicPos(Vector3 newPos)
	{
		// Adds the map center to a center-relative position; GetLogicPos subtracts it back.
		transform.position = new Vector3(newPos.x + m_mapCenter.x, newPos.y + m_mapCenter.y, newPos.z);
	}

	private Vector3 GetLogicPos()
	{
		Vector3 currPos = transform.position;
		return new Vector3(currPos.x - m_mapCenter.x, currPos.y - m_mapCenter.y, currPos.z);
	}

	private void ClickBegin(Vector2 inputVec)
	{
		// Stopping the pending AllowFollowTarget timer keeps following from resuming during a new
		// touch.
		BTGameController.Instance.m_magicC.Stop_Timer(gameObject, "AllowFollowTarget");
		m_isTouching = true;
		m_isBanFollow = true;
		m_isScrolling = false;
		m_isAutoScrollingX = false;
		m_isAutoScrollingY = false;
		m_isAdjustingX = false;
		m_isAdjustingY = false;


		m_startPos = inputVec;
		m_offsetPos = inputVec;
		ScrollCamera_Start();
	}

	private void ClickMove(Vector2 inputVec)
	{
		if (m_isScrolling)
		{
			Vector2 delta = new Vector2(inputVec.x - m_offsetPos.x, inputVec.y - m_offsetPos.y);
			m_offsetPos = inputVec;
			ScrollCamera_Move(delta);
		}
		else
		{
			// Scrolling starts once the finger moves more than 16 pixels from the start. The
			// offset resets here so that slop distance is not applied as movement.
			float dis = (m_startPos.x - inputVec.x) * (m_startPos.x - inputVec.x) + (m_startPos.y - inputVec.y) * (m_startPos.y - inputVec.y);
			if (dis > THRESHOLD_DRAG)
			{
				m_offsetPos = inputVec;
				m_isScrolling = true;
			}
		}
	}

	private void ClickEnd(Vector2 inputVec)
	{
		// A release that never became a drag counts as a tap at its world point.
		if (!m_isScrolling)
		{
			Vector2 clickPos = m_camera.ScreenToWorldPoint(inputVec);
			BTGameController.Instance.m_boxC.CheckClickBox(clickPos);
		}

		float dis = (m_startPos.x - inputVec.x) * (m_startPos.x - inputVec.x) + (m_startPos.y - inputVec.y) * (m_startPos.y - inputVec.y);
		// A release far from the start also applies the last delta since the final move.
		if (dis > THRESHOLD_DRAG)
		{
			Vector2 delta = new Vector2(inputVec.x - m_offsetPos.x, inputVec.y - m_offsetPos.y);
			ScrollCamera_Move(delta);
		}
		ScrollCamera_End();

		m_isTouching = false;
		m_isScrolling = false;

		// Easing is armed on both axes, but it only acts once momentum stops and the camera lies
		// outside the padded limits.
		m_isAdjustingX = true;
		m_isAdjustingY = true;

		// Following is re-enabled by AllowFollowTarget, referenced only by this name, with a
		// 3-second argument.
		BTGameController.Instance.m_magicC.Start_Timer(gameObject, "AllowFollowTarget", 3f);
	}


	//for Slide Camera
	private void ScrollCamera_Start()
	{
		m_isAutoScrollingX = false;
		m_isAutoScrollingY = false;

		m_accumlatedDelta = Vector2.zero;
		// Stops any iTween, such as a shake, that is still moving this object, so it does not
		// fight the drag.
		iTween.Stop(gameObject);
	}

	private void ScrollCamera_Move(Vector2 delta)
	{
		Vector2 delPos2D = delta;

		Vector3 cameraPos = GetLogicPos();
		// The camera moves opposite to the finger, so the map appears to follow it.
		Vector2 newPos2D = new Vector2(cameraPos.x - delPos2D.x, cameraPos.y - delPos2D.y);

		newPos2D.x = Mathf.Clamp(newPos2D.x, -m_maxX, m_maxX);
		newPos2D.y = Mathf.Clamp(newPos2D.y, -m_maxY, m_maxY);
		SetLogicPos(new Vector3(newPos2D.x, newPos2D.y, cameraPos.z));


		// Averages the new delta with the previous value, so deltas of 10 then 10 give 5 then 7.5.
		m_accumlatedDelta = (delta * 50f + m_accumlatedDelta * 50f) / 100f;
	}

	private void ScrollCamera_End()
	{
		m_isAutoScrollingX = true;
		m_isAutoScrollingY = true;
	}

	private bool IsMovingCameraForControll()
	{
		return m_isTouching || m_isScrolling || m_isBanFollow;
	}

	private void AllowFollowTarget()
	{
		m_isBanFollow = false;
	}

	public void ShakeCamera_weak()
	{
		// Shakes are skipped while the player controls the camera.
		if (!IsMovingCameraForControll())
		{
			ShakeCamera(3, 0.6f);
		}
	}

	public void ShakeCamera_normal()
	{
		if (!IsMovingCameraForControll())
		{
			ShakeCamera(10, 0.6f);
		}
	}

	public void ShakeCamera_strong()
	{
		if (!IsMovingCameraForControll())
		{
			ShakeCamera(15, 1.6f);
		}
	}

	public void ShakeCamera(float strength, float t)
	{
		var hash = new Hashtable();
		hash.Add("x", strength);
		hash.Add("y", strength);
		hash.Add("time", t);
		iTween.ShakePosition(gameObject, hash);
	}
} 
