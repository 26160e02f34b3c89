using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The path network of the current map, read from the map's info JSON by ResetPaths:
/// "pathpoint" is a list of "x,y" strings, the points in order; "area" is a list of
/// "minX,minY,width,height" rectangles.
/// Point 0 is at our portal's side and the last point at the enemy's: our portal stands at
/// GetPosFirstPos(1) and the enemy portal at GetPos_AtLastPoint(1); our minions walk toward
/// GetPos_AtLastPoint(0) and enemy minions toward GetPos_AtPoint(0), so a higher index is further
/// forward for our side.
/// </summary>
public class PathController : MonoBehaviour {

	List<Vector2> m_points;
	// Distance along the path from point 0 to each point.
	List<float> m_distFromFirst;

	List<Vector2> m_areaMins;
	List<Vector2> m_areaMaxs;

	public void Init() {
		m_points = new List<Vector2>();
		m_distFromFirst = new List<float>();
		m_areaMins = new List<Vector2>();
		m_areaMaxs = new List<Vector2>();
	}

	public void ResetPaths(IList wayList, IList areaList) {
		m_points.Clear();
		m_distFromFirst.Clear();
		m_areaMins.Clear();
		m_areaMaxs.Clear();

		// As with towerpos and boxpos, a field that fails to parse becomes 0.
		float dist = 0;
		foreach (object way in wayList) {
			string[] splited = ((string)way).Split(',');
			float x, y;
			float.TryParse(splited[0], out x);
			float.TryParse(splited[1], out y);
			Vector2 pos = new Vector2(x, y);
			if (m_points.Count > 0) {
				dist += Vector2.Distance(m_points[m_points.Count - 1], pos);
			}
			m_points.Add(pos);
			m_distFromFirst.Add(dist);
		}

		foreach (object area in areaList) {
			string[] splited = ((string)area).Split(',');
			float minX, minY, width, height;
			float.TryParse(splited[0], out minX);
			float.TryParse(splited[1], out minY);
			float.TryParse(splited[2], out width);
			float.TryParse(splited[3], out height);
			m_areaMins.Add(new Vector2(minX, minY));
			m_areaMaxs.Add(new Vector2(minX + width, minY + height));
		}
	}

	public int GetCountPoints() {
		return m_points.Count;
	}

	public Vector2 GetPos_AtPoint(int idx) {
		return m_points[idx];
	}

	/// <summary>
	/// The num-th point counted from the first end (0 = the first point).
	/// </summary>
	public Vector2 GetPosFirstPos(int num) {
		return m_points[num];
	}

	/// <summary>
	/// The num-th point counted from the last end (0 = the last point).
	/// </summary>
	public Vector2 GetPos_AtLastPoint(int num) {
		return m_points[m_points.Count - 1 - num];
	}

	/// <summary>
	/// The index of the point nearest to pos; the lower index wins a tie.
	/// </summary>
	public int GetIdx_ClosestFrom(Vector2 pos) {
		int closest = 0;
		float minDist = float.MaxValue;
		for (int i = 0; i < m_points.Count; i++) {
			float d = Vector2.Distance(pos, m_points[i]);
			if (d < minDist) {
				minDist = d;
				closest = i;
			}
		}
		return closest;
	}

	/// <summary>
	/// Distance along the path from point idx to the destination end, the last point (where our
	/// minions head).
	/// </summary>
	public float GetDistance_AtPoint(int idx) {
		return m_distFromFirst[m_points.Count - 1] - m_distFromFirst[idx];
	}

	/// <summary>
	/// True when pos lies inside any area rectangle, edges included.
	/// </summary>
	public bool IsOnArea(Vector2 pos) {
		for (int i = 0; i < m_areaMins.Count; i++) {
			if (m_areaMins[i].x <= pos.x && pos.x <= m_areaMaxs[i].x && m_areaMins[i].y <= pos.y && pos.y <= m_areaMaxs[i].y) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds to list the indices of the points to pass, in walking order, going along the path from
	/// start to end: both are placed on the path where it runs nearest to them, and every point
	/// strictly between those two places is taken. The walker goes start, the points, then end.
	/// </summary>
	public void MakePathList(Vector2 start, Vector2 end, List<int> list) {
		if (m_points.Count == 0) {
			return;
		}
		float from = GetDistance_Along(start);
		float to = GetDistance_Along(end);
		if (from < to) {
			for (int i = 0; i < m_points.Count; i++) {
				if (from < m_distFromFirst[i] && m_distFromFirst[i] < to) {
					list.Add(i);
				}
			}
		} else {
			for (int i = m_points.Count - 1; i >= 0; i--) {
				if (to < m_distFromFirst[i] && m_distFromFirst[i] < from) {
					list.Add(i);
				}
			}
		}
	}

	// Distance from point 0 along the path to the place on the path nearest to pos.
	float GetDistance_Along(Vector2 pos) {
		float along = 0;
		float minDist = float.MaxValue;
		for (int i = 0; i + 1 < m_points.Count; i++) {
			Vector2 a = m_points[i];
			Vector2 b = m_points[i + 1];
			float lenSq = (b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y);
			float t = 0;
			if (lenSq > 0) {
				t = ((pos.x - a.x) * (b.x - a.x) + (pos.y - a.y) * (b.y - a.y)) / lenSq;
				t = Mathf.Clamp(t, 0f, 1f);
			}
			Vector2 onPath = new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
			float d = Vector2.Distance(pos, onPath);
			if (d < minDist) {
				minDist = d;
				along = m_distFromFirst[i] + (m_distFromFirst[i + 1] - m_distFromFirst[i]) * t;
			}
		}
		return along;
	}
}
