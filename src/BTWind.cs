/*
 * Moves a bolt toward its target each frame, then drags the target along a path and ends with a
 * bolt animation. The bolt flies straight at m_speed until the target is within one frame's step.
 * It then follows the path from the target's position toward the path's last point for an alliance
 * attacker, or its first point otherwise, and forces the target to each new point. After
 * m_duration a timer ends the drag and the bolt trigger fires. After m_delayBolt the bolt stops
 * and is trashed.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class BTWind : BTWeapon
{
	protected Animator				m_anim;

	public float					m_speed;

	public float					m_delayBolt;
	
	
	private BTMovePath				m_movePath;
	private bool					_isOverlaped;
	
	public BTWind()
	{
	}

	void Awake()
	{
		m_anim = GetComponent<Animator>();
		m_movePath = new BTMovePath();
	}

	override public void		ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
	{
		// Base ResetInfo is not called; the same fields are set here, along with the sound and a
		// fresh move path.
		GetComponent<AudioSource>().Play();
		
		SetBulletPos( posStart );
		
		m_target = target;
		m_attacker = attacker;
		
		m_isMoving = true;

		_isOverlaped = false;
		m_movePath.InitInfo( BTGameController.Instance.m_pathC, m_speed, true, Vector2.zero );
	}	

	protected override void		Update()
	{
		if ( m_isMoving )
			ToMove();
	}
	
	void		ToMove()
	{
		Vector2		vTarget = m_target.GetPos();
		Vector2		mPos = GetPos();
		float		diff = m_speed * Time.deltaTime;
		
		if ( _isOverlaped )		// 타겟이랑 충돌해 있는 경우...
		{
			Vector2			out_Pos;
			bool			outTurned, isFinished;
			m_movePath.Calc_NextPos( out out_Pos, out outTurned, out isFinished );
			
			SetBulletPos( out_Pos );
			m_movePath.Reset_CurrPos( out_Pos );
			// 일단은 새로운 타겟 위치로 정해줌...
			m_target.ForcePos( out_Pos );
		}
		else if ( Formula.LengthDoubleVector2( vTarget, mPos ) < diff*diff )	// 타겟이랑 충돌 하나!!!
		{
			Vector2			tempP;

			if ( m_attacker.IsAlliance() )		// 아군이 발사한 것이므로...
				tempP = BTGameController.Instance.m_pathC.GetPos_AtLastPoint(0);
			else								// 적군이....
				tempP = BTGameController.Instance.m_pathC.GetPos_AtPoint(0);

			m_movePath.ResetInfo( vTarget, tempP, m_speed );
			m_movePath.Reset_CurrPos( vTarget );
			_isOverlaped = true;

			// After _isOverlaped is set, later frames take only the path branch until the bolt is
			// trashed.
			m_gc.Start_Timer( gameObject, "End_Drag", m_duration, false, null );
		}
		else		// 아직 거리가 좀 남은 경우.....
		{
			Vector2		tGap = vTarget-mPos;
			
			tGap.Normalize();
			
			Vector2		vTo = new Vector2( mPos.x+tGap.x*diff, mPos.y+tGap.y*diff );
			
			SetBulletPos( vTo );
		}
		
	}
	
	void		End_Drag()
	{
		ToExplosion();
	}
	
	protected override void		ToExplosion()
	{
		m_anim.SetTrigger( "bolt" );
		
		m_gc.Start_Timer( gameObject, "Delay_bolt", m_delayBolt, false, null );
	}
	
	void		Delay_bolt()
	{
		// Movement stops here rather than in End_Drag, so the target keeps being dragged through
		// the bolt delay.
		m_isMoving = false;
		
		Trash();
	}

	public override void	ApplyAttack()
	{
		if ( m_gc != null  &&  m_target != null )
		{
			m_gc.Attack_Direct( m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk() );
		}
	}
}
