/*
 * In the Scene view, draws a wire box m_width by m_height, depth 1, in m_color at the object's
 * position.
 */
using UnityEngine;


public class MyGizmoRect : MonoBehaviour
{

	public Color m_color = Color.red;
	public float m_width = 10;
	public float m_height = 10;
	
	
	void OnDrawGizmos() {
		Gizmos.color = m_color;
		
		Gizmos.DrawWireCube(transform.position, new Vector3(m_width, m_height,1) );
	}
}
