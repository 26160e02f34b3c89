/*
 * In the Scene view, draws a solid sphere of m_radius in m_color at the object's position.
 */
using UnityEngine;


public class MyGizmoScript : MonoBehaviour
{

	public Color m_color = Color.yellow;
	public float m_radius = 0.1f;
	
	
	void OnDrawGizmos() {
		Gizmos.color = m_color;

		Gizmos.DrawSphere(transform.position, m_radius);
	}
}
