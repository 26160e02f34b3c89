/*
 * Pooled particle that fades. Reset places it, fires its "ON" trigger and tweens alpha from 1 to 0
 * over _duration through OnColorUpdated. A timer of the same length hands it back to its reuser.
 */
using UnityEngine;
using System.Collections;

public class BTParticle : MonoBehaviour 
{
	public float _duration;
	IReuserParticle _reuser;
	Animator _anim;
	SpriteRenderer _spriteR;

	public void InitInfo( IReuserParticle reuser )
	{
		// Floors the duration at 0.5 s; for example, 0.2 becomes 0.5.
		_duration = Mathf.Max( 0.5f, _duration );
		_reuser = reuser;
		_anim = GetComponent<Animator>();
		_spriteR = GetComponent<SpriteRenderer>();
	}


	public void Reset( Vector2 pos )
	{
		var z = BTZOrderController.GetZOrderForBullet(pos);
		transform.localPosition = new Vector3(pos.x, pos.y, z);
		BTGameController.Instance.Start_Timer(gameObject, "Trash", _duration,false,null);

		_spriteR.color = new Color( 1f, 1f, 1f, 1f );
		_anim.SetTrigger("ON");

		Hashtable param = new Hashtable();
		param.Add("from", _spriteR.color.a );
		param.Add("to", 0 );
		param.Add("time", _duration);
		param.Add("onupdate", "OnColorUpdated" );
		iTween.ValueTo(this.gameObject, param );
	}

	void OnColorUpdated( float newVal )
	{
		
		Color color = _spriteR.color;
		color.a = newVal;
		_spriteR.color = color;
	}

	void Trash()
	{
		_reuser.TrashParticle(this);
	}
}
