/*
 * Computes z values so that depth follows vertical position within fixed layers.
 */
using UnityEngine;

/// <summary>
/// Each layer adds its offset to y * 0.01, so a larger y gives a larger z within a layer. Layers
/// are 100 apart, so they stay separate while y values span less than 10000. Example: y = 250 gives
/// 2.5 on the ground layer and -197.5 on the bullet layer.
/// </summary>
public class BTZOrderController {
	private const float m_underZ =  100f;
	private const float m_groundZ = 0f;
	private const float m_wingZ = -100f;
	private const float m_bulletZ = -200f;
	private const float m_FXZ = -300f;
	private const float m_GUIZ = -300f;

	public static float GetZOrderForUnder(Vector2 _pos)
	{
		float retZ = _pos.y * 0.01f  +  m_underZ;

		return  retZ;
	}

	
	
	public static float GetZOrderForGroundObject(Vector2 _pos)
	{
		float retZ = _pos.y * 0.01f;
		
		return retZ;
	}
	
	
	public static float GetZOrderForBullet(Vector2 _pos)
	{
		float retZ = _pos.y * 0.01f + m_bulletZ;
		
		return retZ;
	}
	
	public static float GetZOrderForFX(Vector2 _pos)
	{
		float retZ = _pos.y * 0.01f + m_FXZ;
		
		return retZ;
	}

	public static float GetZOrderForWing(Vector2 _pos)
	{
		float retZ = _pos.y * 0.01f + m_wingZ;
		
		return retZ;
	}

	/// <summary>
	/// GUI depth ignores position: priority 5 gives -305. Its base equals the FX offset, so
	/// priority 0 matches an FX object at y = 0.
	/// </summary>
	public static float GetZOrderForGUI(int priority)
	{
		return m_GUIZ - priority;
	}
}
