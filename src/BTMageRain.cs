/*
 * Casts a timed rain on a point. InitInfo builds a hidden zone marker and a pool of 20 shots
 * parented to this weapon. ResetInfo shows the zone and starts the clock, then Update spawns shots
 * around the point until m_duration passes. At that moment area damage lands, and 1.1 s later
 * Delay_bolt returns the active shots and trashes the weapon.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof ( AudioSource ) )]
public class BTMageRain : BTWeapon, IMageTrash 
{
	protected Animator _anim;

	public GameObject _zone;
	public GameObject _shot;
	public float _radiusZone;

	private BTPoolScript<BTMageShot> m_rangePool;
	private List<BTMageShot> m_allShots;
	private BTMageShot m_zone;
	protected Vector2 m_posTarget;
	const float intervalShot = 0.1f;
	float _elapsedTime = 0f;
	float _elapsedShotTime = 0f;


	public override void InitInfo (int index, IWeapon trasher )
	{
		m_skillIndex = index;
		m_gc = BTGameController.Instance;
		m_trasher = trasher;
		m_isMoving = false;

		// Keeps the weapon at the origin, so that shot local positions set from the target point
		// put the shots around that point.
		transform.position = Vector3.zero;

		GameObject prefabZone = Instantiate(_zone) as GameObject;
		prefabZone.transform.SetParent(transform);
		m_zone = prefabZone.GetComponent<BTMageShot>();
		prefabZone.transform.localPosition = Vector3.zero;
		prefabZone.SetActive(false);


		m_rangePool= new BTPoolScript<BTMageShot>();
		m_allShots = new List<BTMageShot>();
		for (int i = 0; i < 20; i++)
		{
			GameObject prefab = Instantiate(_shot) as GameObject;
			prefab.transform.SetParent(transform);
			BTMageShot obj = prefab.GetComponent<BTMageShot>();
			obj.Init( this );
			m_rangePool.AddItemsToPool( prefab, obj );
			m_allShots.Add(obj);
		}
	}


	public override void ResetInfo(BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		GetComponent<AudioSource>().Play();

		// The point is fixed here; the rain does not follow a target that moves afterwards.
		m_posTarget = target.GetPos();
		m_zone.gameObject.SetActive(true);
		var z = BTZOrderController.GetZOrderForUnder(m_posTarget);
		m_zone.gameObject.transform.position = new Vector3( m_posTarget.x, m_posTarget.y, z );

		m_target = target;
		m_attacker = attacker;
		m_isMoving = true;
		_elapsedTime = 0;
	}


	protected override void Update ()
	{
		if( m_isMoving )
		{
			ToMove();
		}
	}

	
	void ToMove()
	{
		_elapsedTime += Time.deltaTime;
		_elapsedShotTime += Time.deltaTime;

		// Damage lands once, because clearing m_isMoving stops Update from calling ToMove again.
		if( _elapsedTime > m_duration )
		{
			ToExplosion();
			ApplyAttack();

			m_isMoving = false;
		}else if( _elapsedShotTime > intervalShot )
		{			
			BTMageShot range = m_rangePool.ReuseItem();
			// With all 20 shots out, none spawns this time, but the interval counter still resets.
			if( range != null )
			{				
				range.gameObject.SetActive(true);

				// Integer Random.Range excludes its upper bound, so offsets run from -80 to 79 in
				// x and from -50 to 49 in y.
				var rangeX = Random.Range(-80, 80);
				var rangeY = Random.Range(-50, 50);

				range.gameObject.transform.localPosition = new Vector2( m_posTarget.x + rangeX, m_posTarget.y + rangeY);
				range.Shot();
			}
			
			_elapsedShotTime = 0;
			
		}

	}


	protected override void ToExplosion()
	{
		m_gc.Start_Timer(gameObject, "Delay_bolt", 1.1f,false,null);
	}

	protected void Delay_bolt()
	{		
		foreach (var item in m_allShots) {
			// Stops each shot's pending DelayTrash timer before returning it, so that timer cannot
			// act on a shot that is already back in the pool.
			BTGameController.Instance.Stop_Timer(item.gameObject, "DelayTrash",null);
			if( item.gameObject.activeInHierarchy )
				TrashRange( item );
		}
		Trash();
	}

	public override void ApplyAttack()
	{
		m_gc.Attack_Broad_object( m_attacker,  m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk(),  m_posTarget, _radiusZone, true, false );
	}

	public void TrashRange( BTMageShot shot )
	{	
		m_rangePool.TrashItem( shot.gameObject, shot );
	}

}
