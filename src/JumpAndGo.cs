/*
 * A pooled token sprite that pops up in an arc, pauses, then flies toward a point set relative to
 * the camera. Init is called once to bind the shared stack and set a position. Reset then picks
 * the sprite for a TOKEN and starts JumpStopGo, which ends by pushing this object back on the
 * stack and deactivating it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JumpAndGo : MonoBehaviour 
{
	public SpriteRenderer _sr;
	public Animator _anim;
	private Transform _trans;

	private const float BASE_JUMP_HEIGHT 	= 140.0f;
	private const float BASE_JUMP_WIDTH 	= 120.0f;

	private const float jumpTime = 0.7f;
	private const float stopTime = 0.5f; 
	private const float goTime = 2.0f;

	private TOKEN _token;

	/// <summary>
	/// The stack belongs to the caller; this object pushes itself onto it when the flight ends.
	/// </summary>
	private Stack<JumpAndGo> _parentStack;

	public void Init(Vector2 pos, Stack<JumpAndGo> ss)
	{
		_parentStack = ss;
		_trans = GetComponent<Transform>();
		_trans.localPosition = new Vector3 (pos.x, pos.y, BTZOrderController.GetZOrderForFX(pos) );
	}

	/// <summary>
	/// Init must have run first, because _trans is only set there.
	/// </summary>
	public void Reset(TOKEN token, Vector2 pos)
	{
		_token = token;
        _sr.sprite = BTGameController.Instance.m_spriteProvider._iconTokens[(int)_token];
		_trans.localPosition = new Vector3 (pos.x, pos.y, BTZOrderController.GetZOrderForFX(pos) );

		StartCoroutine(JumpStopGo());
	}

	private IEnumerator JumpStopGo()
	{
		yield return new WaitForSeconds(0.1f);
		float timer = 0;

		// The int overload of Random.Range excludes the maximum, so height spans 100 to 179; width
		// uses floats and spans -120 to 120.
		float jumpHeight = BASE_JUMP_HEIGHT + Random.Range(-40, 40);
		float jumpWidth = Random.Range((-BASE_JUMP_WIDTH), BASE_JUMP_WIDTH);

		Vector3 pos = _trans.localPosition;
		// sprite spin
		_trans.Rotate( Vector3.forward * (-Random.Range(-360, 360)));

		// Gold gets the "rot" trigger; every other token gets "idle".
		if(_token == TOKEN.GOLD)
		{
			_anim.SetTrigger("rot");
		}
		else
		{
			_anim.SetTrigger("idle");
		}

		while(timer <= jumpTime)
		{
			// Sine over 0..pi rises to jumpHeight at half of jumpTime and falls back to zero, so
			// at timer 0.35 the height is the full jumpHeight, while x moves linearly toward
			// jumpWidth.
			float height = Mathf.Sin( ((float)timer / jumpTime) * Mathf.PI ) * jumpHeight;
			float width = ( (float)timer / jumpTime ) * jumpWidth;
			_trans.localPosition = new Vector3 (pos.x + width, pos.y + height, pos.z);

			if(_token == TOKEN.GOLD)
			{
				// Gold resets its rotation every frame, which undoes the random spin; other tokens
				// keep the spin.
				_trans.localRotation = Quaternion.identity;
			}

			timer += Time.deltaTime;
			yield return null;
		}

		timer = 0;
		while(timer <= stopTime)
		{
			timer += Time.deltaTime;
			yield return null;
		}

		// Requires a DraggableCamera on the main camera; its target width and height are read once
		// for the whole flight.
		DraggableCamera dc = Camera.main.GetComponent<DraggableCamera>();
		float ww = dc.m_targetWidth;
		float yy = dc.m_targetHeight;

		timer = 0;
		while(timer <= goTime)
		{
			pos = _trans.localPosition;
			Vector3 posCamera = Camera.main.transform.position;

			float goX = 0;

			// Target x is the camera's x shifted by a fraction of ww; a token that matches none of
			// these branches aims at x 0.
			if(_token == TOKEN.GOLD) 		goX = posCamera.x + (ww * 0.28f);
			else if(_token == TOKEN.DIAMOND) 	goX = posCamera.x - (ww * 0.5f) + ( ww * 0.03f);
			else if(_token == TOKEN.MEDAL) 		goX = posCamera.x + (ww * 0.03f);
			else if(_token == TOKEN.HONOR) 		goX = posCamera.x - (ww * 0.5f) + ( ww * 0.28f);
            else if(_token == TOKEN.MATERIAL_0) 		goX = posCamera.x - (ww * 0.5f) + ( ww * 0.22f);
            else if(_token == TOKEN.MATERIAL_1) 		goX = posCamera.x - (ww * 0.5f) + ( ww * 0.39f);
            else if(_token == TOKEN.MATERIAL_2) 		goX = posCamera.x + (ww * 0.05f);
            else if(_token == TOKEN.MATERIAL_3) 		goX = posCamera.x + (ww * 0.18f);
            else if(_token == TOKEN.MATERIAL_4) 		goX = posCamera.x + (ww * 0.38f);

			// Target y is half of yy plus 50 units below the camera's y.
			float goY = posCamera.y - (yy * 0.5f) - 50;

			// Lerp starts from the current position each frame with t = timer/goTime, so the
			// motion eases out and follows a moving camera, closing in as t nears 1.
			float width = Mathf.Lerp( pos.x, goX, timer / goTime);
			float hegith = Mathf.Lerp( pos.y, goY, timer / goTime);
			_trans.localPosition = new Vector3 (width, hegith, pos.z);

			timer += Time.deltaTime;
			yield return null;
		}

		// Hands the object back to the pool before turning it off.
		_parentStack.Push(this);
		gameObject.SetActive(false);
	}
}
