/*
 * Models a straight line through two points, stored either as slope and intercept or, when the two
 * x values match, as a fixed x. ResetInfo must run before any lookup. The ranged lookups compute
 * the coordinate, then test it with Formula.isBetween, whose bounds count as inside in either
 * order.
 */
using UnityEngine;
using System.Linq;

public class DirectionLine
{
	// y = aax + bb
	float m_aa;
	float m_bb;

	// 두 점의 x 좌표가 같은 경우
	bool m_isXOnly;
	float m_constX;

	public DirectionLine()
	{

	}

	public void ResetInfo( Vector2 from, Vector2 to)
	{
		float rxSub = to.x - from.x;
		if( rxSub != 0){
			// 일반적인 경우
			m_isXOnly = false;
			// The intercept comes from the 'to' point: from (0,1) to (2,5) gives aa 2 and bb 1.
			m_aa = (to.y - from.y)/ rxSub;
			m_bb = to.y - (m_aa * to.x);
		}else{
			// 특수한 경우
			m_isXOnly = true;
			m_constX = from.x;
		}
	}

	public float GetXFromY( float yy)
	{
		if( m_isXOnly){
			return m_constX;
		}
		float result = (yy - m_bb)/ m_aa;
		return result;
	}
	public bool GetYFromX( float xx, out float yy)
	{
		if( m_isXOnly){
			// A vertical line has no single y for an x, so the method reports false.
			yy = 0;
			return false;
		}

		yy = (m_aa * xx + m_bb);
		return true;
	}

	public bool GetXFromY( float yy, float minX, float maxX, out float xx)
	{
		float result = GetXFromY( yy);
		xx = result;
		if( Formula.isBetween( result, minX, maxX)) {
			return true;
		}
		return false;
	}
	public bool GetYFromX( float xx, float minY, float maxY, out float yy)
	{
		float result;
		bool isDef = GetYFromX( xx, out result);
		yy = result;
		if( isDef == false){
			return false;
		}
		if( Formula.isBetween( result, minY, maxY)) {
			return true;
		}
		return false;
	}
}
