/*
 * Defines the pair of attack values that weapons carry and the base class that weapon scripts
 * extend. InitInfo binds the skill index, the controller and the IWeapon that takes the object
 * back. ResetInfo then arms the weapon for one shot, and SetAtk supplies the values that
 * ApplyAttack reads.
 */
using UnityEngine;

public struct WValue
{
	public int			m_atkF, m_atkJ;

	public WValue( int f, int j )
	{
		m_atkF = f;
		m_atkJ = j;
	}
}

public class BTWeapon : BTBase
{
	protected int					m_skillIndex;
	protected BTGameController		m_gc;
	
	protected WValue				m_value;
	protected float					m_duration;
	
	protected bool					m_isMoving;
	protected IWeapon				m_trasher;
	protected BTBaseActor			m_attacker;			// 누가 발사했는지...
	protected BTBaseActor			m_target;			// 누구한테 날라가는건지.

	public BTWeapon()
	{
	}

	public int		GetSkillIndex()
	{
		return m_skillIndex;
	}

	virtual public void	InitInfo(int index, IWeapon trasher)
	{
		m_skillIndex = index;
		
		m_gc = BTGameController.Instance;
		
		m_trasher = trasher;

		m_isMoving = false;
	}

	virtual public void		ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart)
	{
		m_target = target;
		m_attacker = attacker;
		
		m_isMoving = true;
	}

	/// <summary>
	/// The duration defaults to 0, which makes the poison spot's per-tick values zero.
	/// </summary>
	public	void		SetAtk( int atkF, int atkJ, float dur = 0 )
	{
		m_value = new WValue( atkF, atkJ );
		m_duration = dur;
	}

	virtual public bool		DetectCollision()
	{
		if ( m_target != null )
		{
			BTCoreST			tST = m_target.GetCoreSt();
			BTCoreST			mtST = GetCoreSt();

			// Squared distance is compared with the squared sum of the radii, so no square root is
			// needed. With radii 10 and 20 and a gap of 30, 900 <= 900, so touching counts as a
			// hit.
			float				f = (tST.pos.x-mtST.pos.x)*(tST.pos.x-mtST.pos.x ) + (tST.pos.y-mtST.pos.y)*(tST.pos.y-mtST.pos.y);
			float				r2 = (tST.radius+mtST.radius)*(tST.radius+mtST.radius);
			if ( f <= r2 )
			{
				return true;
			}
		}
			
		return false;
	}
	virtual public void		ApplyAttack()
	{
	}
	
	virtual protected void		ToExplosion()
	{
		Trash();
	}

	/// <summary>
	/// Recycling goes through the trasher stored by InitInfo, so InitInfo must run first.
	/// </summary>
	protected void		Trash()
	{
		m_trasher.TrashRangeWeapon( this );
	}
}
