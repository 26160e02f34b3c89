/*
 * Rock that lands at once under the target's position. ResetInfo deals area damage and an area
 * stun there, with a weak camera shake. It fades the rock out over one second and returns it to
 * its trasher when the one-second timer fires.
 */
using UnityEngine;

public class BTRock : BTWeapon 
{
	public float m_radius_multiDamage;
	
	public override void InitInfo (int index, IWeapon trasher )
	{
		base.InitInfo (index, trasher );
	}
	
	public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		base.ResetInfo( target, attacker,  posStart );

		Vector2 pos_target = target.GetPos();
		SetUnderPos(pos_target);
		
		ApplyAttack();
		DestroyDropedArrow();

		iTween.ColorTo(this.gameObject, Color.white, 0);
	}
	
	public override void ApplyAttack()
	{
		// hit all around monster
		m_gc.Attack_Broad_object( m_attacker,  m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk(),  GetPos(), m_radius_multiDamage, true, false );

		// The stun step needs the controller and a target; the area damage above does not check
		// for them.
		if(m_gc !=null && m_target != null){

			BTMinion minion = m_target as BTMinion;

			BTAbility abil = m_gc.ReuseAbility();
			if(abil !=null){
				abil.Reset_Ability(m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.STUN , 0, 0, m_duration));			
				// The stun is centred on the rock, with the same radius as the area damage.
				abil.RunAbility_Area(minion, false, GetPos(), m_radius_multiDamage, 0);
			}
		}
		Camera.main.gameObject.SendMessage("ShakeCamera_weak");
	}
	
	void DestroyDropedArrow()
	{
		iTween.ColorTo(this.gameObject, iTween.Hash("a", 0, "time", 1f));
		BTGameController.Instance.Start_Timer(gameObject, "DestroyDropedArrow2", 1f,false,null);
	}
	
	protected void DestroyDropedArrow2()
	{
		m_trasher.TrashRangeWeapon( this );					
	}

}
