/*
 * In the editor's Scene view, draws a wire sphere of m_radius in m_color at the object's position.
 */
using UnityEngine;


public class MyGizmoFrameSpere : MonoBehaviour
{

	public Color m_color = Color.yellow;
	public float m_radius = 0.1f;
	

	void OnDrawGizmos() {
		Gizmos.color = m_color;
		Gizmos.DrawWireSphere(transform.position, m_radius);
	}
}
