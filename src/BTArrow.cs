/*
 * Flies an arrow along a gravity arc from a start point toward where a target is predicted to be,
 * then either hits it or lands on the ground. InitInfo creates a hidden hit effect, and ResetInfo
 * plans each shot. It sets the vertical launch speed and a constant horizontal speed, which ToMove
 * integrates every frame. Collision is tested only after the apex. A hit shows the effect and
 * calls ApplyAttack, while reaching the target's ground line leaves a decal that fades out. Both
 * endings hand the arrow back to m_trasher through a delayed DestroyDropedArrow2 call.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTArrow : BTWeapon{

	protected SpriteRenderer m_renderer;
	public Sprite m_decalGround;
	Sprite m_originSprite;
	
	/// <summary>
	/// Extra height that the arc climbs above the higher of the start point and the aim point;
	/// InitInfo randomizes it.
	/// </summary>
	public float m_baseHeight = 60.0f;
	public bool m_isRolling;
	public float m_torque = 800.0f;
	
	/// <summary>
	/// m_upPower is the current vertical speed per second, lowered each frame by m_gravity in
	/// ToMove.
	/// </summary>
	protected float m_gravity;
	protected float m_upPower;
	
	/// <summary>
	/// Constant horizontal speed per second, set in ResetInfo.
	/// </summary>
	protected float m_offsetX;
	
	/// <summary>
	/// Becomes true once the vertical speed reaches zero or below, that is after the apex;
	/// collision and landing are checked only from then on.
	/// </summary>
	protected bool m_isDownMoving = false;
	
	/// <summary>
	/// Height at which a missed arrow lands, taken from the target's base position when the shot is
	/// planned.
	/// </summary>
	protected float m_groundY;

	Vector2 m_supposeEndPos;

// miss function
	private bool _isMiss;
	private float _isMissRadius;

	BTHit m_hit;
	
	void Awake(){
		m_renderer = GetComponent<SpriteRenderer>();
		m_originSprite = m_renderer.sprite;

	}

	public override void InitInfo(int index, IWeapon trasher) {
		base.InitInfo (index, trasher);


		m_gravity = 2000.0f;
		
		// Adds a value between -10 and 20 to the current height, so arcs vary between arrows.
		m_baseHeight += Random.Range (-10.0f, 20.0f);



		// The hit effect is kept as an inactive child until a hit shows it.
		GameObject obj_h = Instantiate (Resources.Load("hit_effect/hit_bleeding_small")) as GameObject;
		obj_h.transform.SetParent(this.transform);
		m_hit = obj_h.GetComponent<BTHit>();
		obj_h.SetActive(false);
	}

//miss function
	public void willMiss(bool isMiss, float radius = 90.0f){
		_isMiss = isMiss;
		_isMissRadius = radius;
	}
	
	public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart) {
		
		// VERY IMPORTANT
		Vector2 posCore = target.GetPos_Core ();
		
		Vector2 offsetVector2 = target.GetOffsetVetor2 ();                          
		offsetVector2.Normalize ();
		
		float speedTarget = target.Get_CurrentSpeed ();
		
		// Time to fall m_baseHeight from rest; with gravity 2000 and height 60 that is sqrt(0.06),
		// about 0.245 s.
		float a = Mathf.Sqrt (m_baseHeight * 2.0f / m_gravity);
		
		float totalTime;
		float b;
		float heightLoc = posCore.y - posStart.y;
		// For a target below the start, the arrow climbs m_baseHeight (time a) and then falls that
		// height plus the drop (time b). Otherwise it climbs the rise plus m_baseHeight (time b)
		// and falls m_baseHeight (time a); a target 100 higher gives b = sqrt(320/2000) = 0.4, a
		// launch speed of 800 and a flight time of about 0.645 s.
		if (heightLoc < 0.0f) {
			b = Mathf.Sqrt ((-heightLoc + m_baseHeight) * 2.0f / m_gravity);
			m_upPower = a * m_gravity;
		
		} else {
			heightLoc += m_baseHeight;
			b = Mathf.Sqrt (heightLoc * 2.0f / m_gravity);
			m_upPower = b * m_gravity;
		}
		totalTime = a + b;
		
		// Leads the target by moving the aim point along the negated normalized offset vector by
		// the target's speed times the flight time above; this first timing is used only for this
		// prediction.
		Vector2 supposeEndPos = new Vector2 (posCore.x - offsetVector2.x * speedTarget * totalTime,
		                                     posCore.y - offsetVector2.y * speedTarget * totalTime);


		// miss
		if(_isMiss == true){
			// Each axis gets an offset of 10 to _isMissRadius in magnitude with a random sign, so
			// the aim point moves at least 10 units on both axes.
			float ranX = Random.Range (10.0f, _isMissRadius);
			float ranY = Random.Range(-1.0f, 1.0f);
			if(ranY > 0.0f){
				ranX *= -1;
			}
			float ranY2 = Random.Range (10.0f, _isMissRadius);
			float ranX2 = Random.Range(-1.0f, 1.0f);
			if(ranX2 > 0.0f){
				ranY2 *= -1;
			}
			supposeEndPos.x += ranX;
			supposeEndPos.y += ranY2;
		}

		m_supposeEndPos = supposeEndPos;
		
		base.ResetInfo (target, attacker, posStart);
		
		SetBulletPos (posStart);		
		
		m_groundY = target.GetPos ().y;
		
		m_isDownMoving = false;
		
		// Timing is recomputed for the adjusted end point, and the m_upPower set here replaces the
		// one from the prediction.
		float supposeGap_x = supposeEndPos.x - posStart.x;
		float supposeGap_y = supposeEndPos.y - posStart.y;
		if (supposeGap_y < 0.0f) {
			b = Mathf.Sqrt ((-supposeGap_y + m_baseHeight) * 2.0f / m_gravity);
			m_upPower = a * m_gravity;
		} else {
			supposeGap_y += m_baseHeight;
			b = Mathf.Sqrt (supposeGap_y * 2.0f / m_gravity);
			m_upPower = b * m_gravity;
		}
		float supposeTotalTime = a + b;
		// Both times are zero only when m_baseHeight and the vertical gap are both zero; the
		// horizontal speed then becomes the largest float instead of a division by zero.
		if (supposeTotalTime == 0.0f) {
			m_offsetX = float.MaxValue;
			
		} else {
			// The horizontal speed covers 102.5 percent of the horizontal gap over the flight
			// time; a 300 unit gap over 0.645 s gives about 477 units per second.
			m_offsetX = (supposeGap_x + supposeGap_x * 0.025f) / supposeTotalTime;
		}
		
		// Point reached after one second at the initial velocity, ignoring gravity; it is passed
		// to HeadFromTo together with the start point.
		Vector2 posTmp = new Vector2 (posStart.x + m_offsetX, posStart.y + m_upPower);
		HeadFromTo (posStart, posTmp);
		
		GetComponent<AudioSource>().Play ();
		
		// Restores the sprite and full opacity, since an earlier flight of this object may have
		// swapped in the ground decal, cleared the sprite on a hit or faded it out.
		m_renderer.sprite = m_originSprite;
		
		iTween.ColorTo (this.gameObject, Color.white, 0.0f);
	}
	
	protected override void Update () {
		
		if (m_isMoving) {
			ToMove ();
		}
	}
	
	private void ToMove()
	{
		
		Vector2 curPos = GetPos ();

		// Velocity is reduced before position is advanced, so each step already uses this frame's
		// gravity.
		m_upPower -= m_gravity * Time.deltaTime;		

		float newX = curPos.x + m_offsetX * Time.deltaTime;
		float newY = curPos.y + m_upPower * Time.deltaTime;

		Vector2 newPos = new Vector2 (newX, newY);

		SetBulletPos (newPos);
		
		
		if (m_isRolling) {
			transform.Rotate (0, 0, m_torque * Time.deltaTime);
			
		} else {
			float gap_x = newPos.x - curPos.x;
			float gap_y = newPos.y - curPos.y;
			
			// Atan2 with x first gives the heading's angle from the +Y axis in degrees; negating
			// it for the Z rotation turns the sprite's up axis along the motion.
			float aTanRot = Mathf.Atan2 (gap_x, gap_y) /Mathf.PI * 180.0f;
			transform.rotation = Quaternion.Euler (0, 0, -aTanRot);
		}
		
		if (!m_isDownMoving && m_upPower <= 0.0f) {
			
			m_isDownMoving = true;
		}
		
		
		// A hit takes precedence over landing when both would happen in the same frame; the hit
		// effect is placed at the position from before this frame's step.
		if (m_isDownMoving && DetectCollision ())
		{
			
			m_isMoving = false;
			
			ToExplosion ();
			ApplyAttack();
			
			Quaternion rot = transform.rotation;
			m_hit.transform.rotation = Quaternion.Euler(rot.x, rot.y, -rot.z);
			
			m_hit.SetBulletPos(curPos);

			m_hit.gameObject.SetActive(true);
			m_hit.Hit(m_target,true);

		}else if (newY <= m_groundY && m_isDownMoving) {
			
			
			// Reached only when there is no hit, after the apex, once the new height is at or
			// below the ground line.
			ToDrop ();
			
		}
		
	}

	

	public override bool DetectCollision ()
	{		

		// miss
		if (_isMiss == true) {
						// A planned miss never collides, so it always ends in ToDrop.
						return false;
		}

		
		if (m_target != null && m_target.isDetectable ()) {
			
			Vector2 tarPos = m_target.GetPos_Core ();
			float tarRadius = m_target.GetRadius_core ();
			
			Vector2 curPos = GetPos_Core ();
			
			// An arrow below the target's core is tested at the core's height, so there only the
			// horizontal distance decides a hit.
			if (curPos.y < tarPos.y) {
				curPos.y = tarPos.y;
			}
			
			float curRadius = GetRadius_core ();
			
			bool isHit = Formula.OverlapCircle_inCircle (tarPos, tarRadius, curPos, curRadius);
			
			if (isHit) {
				
				return true;
			}
		}
		
		return false;
	}
	
	void ToDrop()
	{
		// Rolling arrows are reset to zero rotation before the decal is shown.
		if (m_isRolling) {
			transform.rotation = Quaternion.Euler(0, 0, 0);
		}
		
		
		Vector2 newPos = GetPos ();
		// Snaps to the ground line planned in ResetInfo, even if this frame's step went below it.
		newPos.y = m_groundY;
		SetGroundPos (newPos);
		
		m_renderer.sprite = m_decalGround;
		
		m_isMoving = false;
		
		DestroyDropedArrow ();
	}
	
	protected override void ToExplosion(){

		// Clearing the sprite hides the arrow at once while the hit effect plays; the arrow is
		// handed back one second later.
		m_renderer.sprite = null;
		BTGameController.Instance.Start_Timer(this.gameObject, "DestroyDropedArrow2", 1.0f, false);
		
	}
	
	protected virtual void DestroyDropedArrow(){
		// Fades alpha to zero over one second, and the timer hands the arrow back after the same
		// second. The timer names DestroyDropedArrow2 by string, so renaming that method needs
		// this string changed too.
		iTween.ColorTo (this.gameObject, iTween.Hash ("a", 0, "time" , 1.0f));
		
		BTGameController.Instance.Start_Timer(this.gameObject, "DestroyDropedArrow2", 1.0f, false);
	}
	
	protected void DestroyDropedArrow2(){

		// Hands the arrow back to the trasher that InitInfo received.
		m_trasher.TrashRangeWeapon (this);
	}
	
	public override void ApplyAttack(){
		// The attack uses the attacker's atkF and atkJ values and whether the attacker attacks
		// with magic.
		m_gc.Attack_Direct (m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk ());
	}


	void OnDrawGizmos() {
		// Draw a blue sphere at the supposed end position
		Gizmos.color = Color.blue;
		// Drawn before the matrix change, so this sphere is in world space; the two circles after
		// it are in the arrow's local space.
		Gizmos.DrawWireSphere (m_supposeEndPos, 20);
		
		Gizmos.matrix = this.transform.localToWorldMatrix;
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (new Vector3(m_posCore.x, m_posCore.y, 0), m_radiusCore);
		
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(Vector3.zero, m_radiusSelf);
	}
}
