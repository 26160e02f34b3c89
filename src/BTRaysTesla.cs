/*
 * Chain lightning made of up to three BTRayTesla beams from a pool of three. Each beam is
 * registered with this object as its trasher, so finished beams come back here. ResetInfo fires
 * the first beam. NextTarget0 runs 0.2 s later and hops to the actor DetectClosestAlliance returns
 * for that target. NextTarget1 runs 0.2 s after that for one more hop, passing the first target as
 * the last argument. A hop with no actor found, or a distance beyond the reach, ends the chain.
 */
using UnityEngine;

public class BTRaysTesla : BTWeapon, IWeapon
{	
	const int INDEX_SKILL_RAY_TESLA = 4;
	/// <summary>
	/// The reach in units; it is squared when compared against the squared distance.
	/// </summary>
	const float DISTANCE_RAY = 20;

	private BTPoolScript<BTWeapon> m_rangePool;

    /// <summary>
    /// Second link of the chain, kept so that NextTarget1 can start from it.
    /// </summary>
    private BTBaseActor m_nextTarget;
    private BTBaseActor m_nextNextTarget;
    /// <summary>
    /// Attacker passed to every beam; the base m_attacker is not assigned here.
    /// </summary>
    protected BTBaseActor m_attackerRays;

	public override void InitInfo( int index, IWeapon trasher )
	{
		base.InitInfo( index, trasher );

		m_rangePool = new BTPoolScript<BTWeapon>();

		// ray
		GameObject prefab1 = Resources.Load( string.Format("skill/skill_{0}", INDEX_SKILL_RAY_TESLA) ) as GameObject;
		for (int i = 0; i < 3; i++) 
		{
			GameObject prefab = Instantiate(prefab1) as GameObject;
			prefab.transform.parent = m_gc.m_allObjects.transform;

			BTWeapon obj = prefab.GetComponent<BTWeapon>();
			obj.InitInfo( index, this );
			m_rangePool.AddItemsToPool( prefab, obj );
		}
	}


	public override void ResetInfo( BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		SetBulletPos(posStart );
		
		m_target = target;
        m_attackerRays = attacker;
		
		BTWeapon range = m_rangePool.ReuseItem();	
		range.gameObject.SetActive(true);
		
		BTRayTesla effect = range as BTRayTesla;
		// Every beam deals the same attack values as this weapon.
		effect.SetAtk( m_value.m_atkF, m_value.m_atkJ, 0f );
		effect.ResetInfo( target, attacker, posStart );

        m_gc.Start_Timer(gameObject, "NextTarget0", 0.2f, false, null);
    }

    private void NextTarget0()
    {
        Vector2 posStart = m_target.GetPos_Core();

        BTBaseActor nextTarget;
        BTGameController.Instance.DetectClosestAlliance(m_target, out nextTarget, null);
        if (nextTarget == null)
            return;

        Vector2 posEnd = nextTarget.GetPos_Core();

        // For example, a squared distance of 300 hops, while 500 ends the chain.
        float length = Formula.LengthDoubleVector2(posStart, posEnd);
        // Compares squared distances: 20^2 = 400 means a hop of up to 20 units.
        if (length > DISTANCE_RAY * DISTANCE_RAY)
            return;
        
        m_nextTarget = nextTarget;

        BTWeapon range = m_rangePool.ReuseItem();
        range.gameObject.SetActive(true);

        BTRayTesla effect = range as BTRayTesla;
        effect.SetAtk(m_value.m_atkF, m_value.m_atkJ, 0f);
        effect.ResetInfo(nextTarget, m_attackerRays, posStart);

        // This is scheduled only after a successful hop, so the chain stops at the first failed
        // one.
        m_gc.Start_Timer(gameObject, "NextTarget1", 0.2f, false, null);
    }

    private void NextTarget1()
    {
        Vector2 posStart = m_nextTarget.GetPos_Core();

        BTBaseActor nextTarget;
        BTGameController.Instance.DetectClosestAlliance(m_nextTarget, out nextTarget, m_target);
        if (nextTarget == null)
            return;

        Vector2 posEnd = nextTarget.GetPos_Core();

        float length = Formula.LengthDoubleVector2(posStart, posEnd);
        if (length > DISTANCE_RAY * DISTANCE_RAY)
            return;

        BTWeapon range = m_rangePool.ReuseItem();
        range.gameObject.SetActive(true);

        BTRayTesla effect = range as BTRayTesla;
        effect.SetAtk(m_value.m_atkF, m_value.m_atkJ, 0f);
        effect.ResetInfo(nextTarget, m_attackerRays, posStart);
    }

	void DelayFinished()
	{
		m_trasher.TrashRangeWeapon( this );		
	}
	public void TrashRangeWeapon( BTWeapon range )
	{	
		m_rangePool.TrashItem( range.gameObject, range );
	}
}
