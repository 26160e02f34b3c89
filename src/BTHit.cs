/*
 * Plays a hit effect. Hit sounds the audio and fires the "hit" trigger. When asked to follow,
 * Update pins the effect to the target's core every frame until UnActiveGO stops it.
 */
using UnityEngine;

[RequireComponent( typeof ( AudioSource ) )]
public class BTHit : MonoBehaviour {
	
	Animator m_anim;
	BTBase m_target;
	bool isHitting;
	Transform _tr;

	public float _hitDuration = 1f;

	void Awake() {
		m_anim = GetComponent<Animator>();
		isHitting = false;
		_tr = transform;
	}
	
	public void Hit(BTBase target, bool isBelong = false )
	{
		// False leaves the effect where it was placed. Once set, isHitting stays true until
		// UnActiveGO clears it, so a later non-following hit on a reused effect still follows.
		if( isBelong )        isHitting = true;

		m_target = target;
		GetComponent<AudioSource>().Play();
		m_anim.SetTrigger("hit");
	}

	protected void Update ()
	{
		if( isHitting )			{
			Vector2 pos = m_target.GetPos_Core() ;
			SetFXPos(pos );
		}
	}

	public void UnActiveGO()
	{
		isHitting = false;
		gameObject.SetActive(false);
	}


	public void SetFXPos( Vector2 pos)
	{
		var z = BTZOrderController.GetZOrderForFX(pos);
		_tr.position = new Vector3( pos.x, pos.y, z );
	}

	public void SetBulletPos(Vector2 pos)
	{
		var z = BTZOrderController.GetZOrderForBullet(pos);
		_tr.position = new Vector3( pos.x, pos.y, z );
	}

}
