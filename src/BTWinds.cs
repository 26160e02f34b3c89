/*
 * Chains wind bolts across several enemies by owning a pool of bolt objects and acting as their
 * trasher. ResetInfo sends the first bolt at the given target and schedules m_numWinds NextTarget
 * calls 0.2 s apart. Each call passes the list of actors already chosen to DetectClosestEnemy and
 * fires another pooled bolt at the result from the original start point. DelayFinished runs one
 * step after the last NextTarget and returns this object to its own trasher.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTWinds : BTWeapon,IWeapon
{
	const int			INDEX_SKILL_WIND = 20;
	const float			DISTANCE_RAY = 230;	

	
	private BTPoolScript<BTWeapon>			m_rangePool = null;
	
	private List<BTBaseActor>				m_nextTargets = null;
	private Vector2							m_posStart;

	public GameObject			m_windGO;
	public int					m_numWinds = 3;
	
	public BTWinds()
	{
	}
	
	public override void	InitInfo(int index, IWeapon trasher)
	{
		base.InitInfo( index, trasher );

		m_rangePool = new BTPoolScript<BTWeapon>();

		m_nextTargets = new List<BTBaseActor>();

		// Pools m_numWinds bolts plus one for the first target, each reporting back to this object as its trasher.
		for ( int i=0; i<m_numWinds+1; ++i )
		{
			GameObject				tObj = (GameObject)GameObject.Instantiate( m_windGO );
			tObj.transform.parent = m_gc.m_allObjects.transform;

			BTWeapon				tWeapon = tObj.GetComponent<BTWeapon>();
			tWeapon.InitInfo( index, this );
			
			m_rangePool.AddItemsToPool( tObj, tWeapon );
		}

	}	

	override public void		ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
	{
		SetBulletPos( posStart );

		m_target = target;
		m_attacker = attacker;
		m_posStart = posStart;

		m_nextTargets.Clear();

		BTWeapon				tWind = m_rangePool.ReuseItem();
		if ( tWind == null )
		{
			// With the pool empty no bolt is fired, no timers are started, and the chain is
			// recycled at once.
			m_trasher.TrashRangeWeapon( this );
			return;
		}
		
		tWind.gameObject.SetActive( true );
		tWind.SetAtk( m_value.m_atkF, m_value.m_atkJ, m_duration );
		tWind.ResetInfo( target, attacker, posStart );

		m_nextTargets.Add( m_target );

		// With the default 3 winds, NextTarget fires at 0.2, 0.4 and 0.6 s, and DelayFinished
		// fires at 1.0 s.
		for ( int i=0; i<m_numWinds; ++i )
		{
			m_gc.Start_Timer( gameObject, "NextTarget", 0.2f*(i+1), false, null );
		}

		BTGameController.Instance.Start_Timer( gameObject, "DelayFinished", 0.2f*(m_numWinds+2), false, null );
		
	}

	void		NextTarget()
	{
		BTBaseActor				tNext;
		BTGameController.Instance.DetectClosestEnemy( m_attacker, out tNext, m_nextTargets );

		// If no enemy is found, only this step is skipped; the later scheduled steps still try.
		if ( tNext == null )
			return;

		m_nextTargets.Add( tNext );

		BTWeapon				tWind = m_rangePool.ReuseItem();
		if ( tWind == null )
		{
			// DelayFinished is stopped because the chain is already trashed here.
			BTGameController.Instance.Stop_Timer( gameObject, "DelayFinished" );
			m_trasher.TrashRangeWeapon( this );
			return;
		}
		
		tWind.gameObject.SetActive( true );
		tWind.SetAtk( m_value.m_atkF, m_value.m_atkJ, m_duration );
		tWind.ResetInfo( tNext, m_attacker, m_posStart );
	}

	void		DelayFinished()
	{
		m_trasher.TrashRangeWeapon( this );
	}

	/// <summary>
	/// Bolts call this when they finish, which returns them to this object's own pool.
	/// </summary>
	public void		TrashRangeWeapon(BTWeapon range)
	{
		m_rangePool.TrashItem( range.gameObject, range );
	}

}
