/*
 * Static game-math helpers; the class holds no fields. Timestamps and IDs come from UnbiasedTime.
 * Minion, portal and tower stat blocks start from the level base value for a reinforce and level,
 * scaled by a per-unit or fixed multiplier, then ShiftUnitDown(1). The relic and enemy variants
 * then raise stats with percent effects from BTGameController. The angle helpers measure degrees
 * clockwise from +y, and the shape tests use squared distances, an even-odd polygon test and a
 * parametric segment test.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Formula : MonoBehaviour
{
	/// <summary>
	/// Takes seconds since the Unix epoch from UnbiasedTime, times 100, plus a random value from 0
	/// to 9999; e.g. 1000 seconds gives 100000 plus up to 9999.
	/// </summary>
	public static uint GetLocalID()
	{
		DateTime date = UnbiasedTime.Instance.Now();
		DateTime univDate = date.ToUniversalTime();	
		TimeSpan diff = ( univDate - new DateTime( 1970, 1, 1 ) );
		
		uint nowUnix = (uint)(diff.TotalSeconds);
		nowUnix *= 100;

		int rand = UnityEngine.Random.Range(0, 10000);


		return nowUnix + (uint)rand;
	}
	/// <summary>
	/// Moves the unbiased current time back by BTLocalUser's GetDiffUTC seconds before the UTC
	/// conversion, then returns fractional seconds since the Unix epoch.
	/// </summary>
	public static double GetUnixTimeStampUTC()
	{
		DateTime date = UnbiasedTime.Instance.Now();
		DateTime desDate = date-new TimeSpan(0,0, BTLocalUser.Instance.GetDiffUTC());
		DateTime univDate = desDate.ToUniversalTime();	
		TimeSpan diff = ( univDate - new DateTime( 1970, 1, 1 ) );
		
		return diff.TotalSeconds;
	}

	/// <summary>
	/// Gives the per-mille drop made by the same divisor DecreaseEffect uses, since effectInt*10 +
	/// 1000 equals (effectInt + 100)*10: effect 25 gives nRate 1250, 1000000/1250 = 800, and it
	/// returns 200. Integer division truncates.
	/// </summary>
	public static int ConvertDisplayDecreasePercent1000(int effectInt)
	{
		int nRate = effectInt*10 + 1000;
		int effectedInt = 1000000 / nRate;
		return 1000 - effectedInt;
	}
	/// <summary>
	/// Each stat is the level value for reinforce and level, times the minion's base stat, then
	/// ShiftUnitDown(1), then raised by m_relicC's effect for the species and ranger flag. The one
	/// defense effect goes to both physical and magic defense.
	/// </summary>
	public static SpecMinion GetSpecRelicEffected(int index, int reinforce, int level, Defs.SPECIES speices, bool isRanger)
	{
		BT_DB.MinionParam info = BTDataManager.Instance.GetMinionInfo( index );
		BT_DB.NumJisu jisu = BTDataManager.Instance.GetLevelBaseValue( reinforce, level );


		BTDouble jisuNum = new BTDouble( jisu.F, jisu.J );

		SpecMinion retSweep = new SpecMinion();
		
		retSweep.hpNum = new BTDouble( jisuNum );
		retSweep.hpNum.Multiple( info.HpBase );
		retSweep.hpNum.ShiftUnitDown( 1 );

		int effectedHp = BTGameController.Instance.m_relicC.GetEffectHP(speices, isRanger);
		retSweep.hpNum.IncreaseEffect(effectedHp);

		retSweep.atkNum = new BTDouble( jisuNum );
		retSweep.atkNum.Multiple( info.AtkBase );
		retSweep.atkNum.ShiftUnitDown( 1 );
		
		int effectedAtk = BTGameController.Instance.m_relicC.GetEffectAtk(speices, isRanger);
		retSweep.atkNum.IncreaseEffect(effectedAtk);
		
		retSweep.defPhysicNum = new BTDouble( jisuNum );
		retSweep.defPhysicNum.Multiple( info.DefPhysicBase );
		retSweep.defPhysicNum.ShiftUnitDown( 1 );
		
		int effectedDef = BTGameController.Instance.m_relicC.GetEffectDef(speices, isRanger);
		retSweep.defPhysicNum.IncreaseEffect(effectedDef);
		
		retSweep.defMagicNum = new BTDouble( jisuNum );
		retSweep.defMagicNum.Multiple( info.DefMagicBase );
		retSweep.defMagicNum.ShiftUnitDown( 1 );
		retSweep.defMagicNum.IncreaseEffect(effectedDef);
		return retSweep;
	}

	/// <summary>
	/// Follows the steps of GetSpecRelicEffected with no relic effect; level defaults to 0.
	/// </summary>
	public static SpecMinion GetSpec( int index, int reinforce, int level = 0 ) 
	{
		BT_DB.MinionParam info = BTDataManager.Instance.GetMinionInfo( index );
		BT_DB.NumJisu jisu = BTDataManager.Instance.GetLevelBaseValue( reinforce, level );

		BTDouble jisuNum = new BTDouble( jisu.F, jisu.J );

		SpecMinion retSweep = new SpecMinion();
			
			retSweep.hpNum = new BTDouble( jisuNum );
			retSweep.hpNum.Multiple( info.HpBase );
			retSweep.hpNum.ShiftUnitDown( 1 );

			retSweep.atkNum = new BTDouble( jisuNum );
			retSweep.atkNum.Multiple( info.AtkBase );
			retSweep.atkNum.ShiftUnitDown( 1 );

			retSweep.defPhysicNum = new BTDouble( jisuNum );
			retSweep.defPhysicNum.Multiple( info.DefPhysicBase );
			retSweep.defPhysicNum.ShiftUnitDown( 1 );

			retSweep.defMagicNum = new BTDouble( jisuNum );
			retSweep.defMagicNum.Multiple( info.DefMagicBase );
			retSweep.defMagicNum.ShiftUnitDown( 1 );

							
		return retSweep;
	}
	
	/// <summary>
	/// Uses reinforce 0. Only HP scales with the level value; attack and both defenses are zero.
	/// </summary>
	public static SpecMinion GetPortalSpec(int level ) 
	{

		BT_DB.NumJisu jisu = BTDataManager.Instance.GetLevelBaseValue( 0, level );
		
		BTDouble jisuNum = new BTDouble( jisu.F, jisu.J );
		
		SpecMinion retSweep = new SpecMinion();

		retSweep.hpNum = new BTDouble( jisuNum );
		retSweep.hpNum.Multiple( 2000 );
		retSweep.hpNum.ShiftUnitDown( 1 );

		retSweep.atkNum = new BTDouble( 0 );
		retSweep.defPhysicNum = new BTDouble( 0 );
		retSweep.defMagicNum = new BTDouble( 0 );
		
		
		return retSweep;
	}
	/// <summary>
	/// Fixed multipliers take the place of per-minion base stats, with reinforce 0.
	/// </summary>
	public static SpecMinion GetPortalBossSpec(int level ) 
	{

		BT_DB.NumJisu jisu = BTDataManager.Instance.GetLevelBaseValue( 0, level );
		
		BTDouble jisuNum = new BTDouble( jisu.F, jisu.J );
		
		SpecMinion retSweep = new SpecMinion();
		
		retSweep.hpNum = new BTDouble( jisuNum );
		retSweep.hpNum.Multiple( 5000 );
		retSweep.hpNum.ShiftUnitDown( 1 );
		
		retSweep.atkNum = new BTDouble( jisuNum );
		retSweep.atkNum.Multiple( 30 );
		retSweep.atkNum.ShiftUnitDown( 1 );
		
		retSweep.defPhysicNum = new BTDouble( jisuNum );
		retSweep.defPhysicNum.Multiple( 8 );
		retSweep.defPhysicNum.ShiftUnitDown( 1 );
		
		retSweep.defMagicNum = new BTDouble( jisuNum );
		retSweep.defMagicNum.Multiple( 8 );
		retSweep.defMagicNum.ShiftUnitDown( 1 );
		
		
		return retSweep;
	}
	/// <summary>
	/// Follows the layout of GetPortalBossSpec with its own fixed multipliers.
	/// </summary>
	public static SpecMinion GetTowerlSpec(int level ) 
	{
		
		BT_DB.NumJisu jisu = BTDataManager.Instance.GetLevelBaseValue( 0, level );
		
		BTDouble jisuNum = new BTDouble( jisu.F, jisu.J );
		
		SpecMinion retSweep = new SpecMinion();
		
		retSweep.hpNum = new BTDouble( jisuNum );
		retSweep.hpNum.Multiple( 1750 );
		retSweep.hpNum.ShiftUnitDown( 1 );
		
		retSweep.atkNum = new BTDouble( jisuNum );
		retSweep.atkNum.Multiple( 30 );
		retSweep.atkNum.ShiftUnitDown( 1 );
		
		retSweep.defPhysicNum = new BTDouble( jisuNum );
		retSweep.defPhysicNum.Multiple( 2 );
		retSweep.defPhysicNum.ShiftUnitDown( 1 );
		
		retSweep.defMagicNum = new BTDouble( jisuNum );
		retSweep.defMagicNum.Multiple( 2 );
		retSweep.defMagicNum.ShiftUnitDown( 1 );
		
		
		return retSweep;
	}

	/// <summary>
	/// Scales a given base attack by the level value at reinforce 0, in the same way the stat
	/// builders scale AtkBase.
	/// </summary>
	public static BTDouble GetProperAtk( int baseAtk, int level )
	{
		BT_DB.NumJisu jisu = BTDataManager.Instance.GetLevelBaseValue( 0, level );
		
		BTDouble jisuNum = new BTDouble( jisu.F, jisu.J );

		BTDouble reAtk = new BTDouble( jisuNum );
		reAtk.Multiple( baseAtk );
		reAtk.ShiftUnitDown( 1 );

		return reAtk;
	}

	/// <summary>
	/// Works like GetSpecRelicEffected but takes its effects from m_enemyC. effectInt3 is applied
	/// to both defenses.
	/// </summary>
	public static SpecMinion GetSpecEnemyRelicEffected(int index, int reinforce, int level, Defs.SPECIES speices, bool isRanger)
	{
		BT_DB.MinionParam info = BTDataManager.Instance.GetMinionInfo( index );
		BT_DB.NumJisu jisu = BTDataManager.Instance.GetLevelBaseValue( reinforce, level );
		
		BTDouble jisuNum = new BTDouble( jisu.F, jisu.J );
		
		SpecMinion retSweep = new SpecMinion();
		
		retSweep.hpNum = new BTDouble( jisuNum );
		retSweep.hpNum.Multiple( info.HpBase );
		retSweep.hpNum.ShiftUnitDown( 1 );

		int effectInt = BTGameController.Instance.m_enemyC.GetEffectHP(speices, isRanger);
		retSweep.hpNum.IncreaseEffect(effectInt);
		
		retSweep.atkNum = new BTDouble( jisuNum );
		retSweep.atkNum.Multiple( info.AtkBase );
		retSweep.atkNum.ShiftUnitDown( 1 );
		
		int effectInt2 = BTGameController.Instance.m_enemyC.GetEffectAtk(speices, isRanger);
		retSweep.atkNum.IncreaseEffect(effectInt2);
		
		retSweep.defPhysicNum = new BTDouble( jisuNum );
		retSweep.defPhysicNum.Multiple( info.DefPhysicBase );
		retSweep.defPhysicNum.ShiftUnitDown( 1 );
		
		int effectInt3 = BTGameController.Instance.m_enemyC.GetEffectDef(speices, isRanger);
		retSweep.defPhysicNum.IncreaseEffect(effectInt3);
		
		retSweep.defMagicNum = new BTDouble( jisuNum );
		retSweep.defMagicNum.Multiple( info.DefMagicBase );
		retSweep.defMagicNum.ShiftUnitDown( 1 );
		
		retSweep.defMagicNum.IncreaseEffect(effectInt3);
		return retSweep;
	}

	/// <summary>
	/// Follows the steps of GetSpec, but reinforce also defaults to 0.
	/// </summary>
	public static SpecMinion GetSpecOrigin( int index, int reinforce = 0, int level = 0 ) 
	{
		BT_DB.MinionParam info = BTDataManager.Instance.GetMinionInfo( index );
		BT_DB.NumJisu jisu = BTDataManager.Instance.GetLevelBaseValue( reinforce, level );
		
		BTDouble jisuNum = new BTDouble( jisu.F, jisu.J );
		
		SpecMinion retSweep = new SpecMinion();
		
		retSweep.hpNum = new BTDouble( jisuNum );
		retSweep.hpNum.Multiple( info.HpBase );
		retSweep.hpNum.ShiftUnitDown( 1 );
		
		retSweep.atkNum = new BTDouble( jisuNum );
		retSweep.atkNum.Multiple( info.AtkBase );
		retSweep.atkNum.ShiftUnitDown( 1 );
		
		retSweep.defPhysicNum = new BTDouble( jisuNum );
		retSweep.defPhysicNum.Multiple( info.DefPhysicBase );
		retSweep.defPhysicNum.ShiftUnitDown( 1 );
		
		retSweep.defMagicNum = new BTDouble( jisuNum );
		retSweep.defMagicNum.Multiple( info.DefMagicBase );
		retSweep.defMagicNum.ShiftUnitDown( 1 );
		
		
		return retSweep;
	}

	/// <summary>
	/// Raises orgin by effectInt percent in integer math: 200 with 50 gives nRate 1500, then
	/// 200*1500/1000 = 300. A negative effect lowers the value, and the division truncates.
	/// </summary>
	public static int IncreaseEffect( int orgin, int effectInt)
	{
		int nRate = (effectInt + 100)*10;
		
		int result = orgin * nRate;
		result /= 1000;
		return result;
	}
	/// <summary>
	/// Divides orgin by (1 + effectInt/100) through a per-mille inverse: 200 with 25 gives nRate
	/// 1250, invert 800, then 200*800/1000 = 160. A zero orgin returns 0 and a zero effect returns
	/// orgin unchanged. A nonzero orgin never comes out as 0 after truncation, since a result of 0
	/// becomes 1.
	/// </summary>
	public static int DecreaseEffect( int orgin, int effectInt)
	{
		if( orgin == 0)
			return 0;

		if( effectInt == 0)
			return orgin;

		int nRate = (effectInt + 100)*10;
		int invert = 1000000 / nRate;
		
		int result = orgin * invert;
		result /= 1000;

		if(result == 0)
			result = 1;
		return result;
	}
	public static float Diff( float f1, float f2)
	{
		return Mathf.Abs( f1- f2);
	}
	
	// param1 : 전체 데미지
	// param2 : 폭격원과의 거리
	// param3 : 폭격의 반경
	public static float GetBombTypeDamage( float dam, float dist,float maxDist)
	{
		// Damage falls off linearly: full at dist 0, none at or beyond maxDist. With dam 100, dist
		// 3 and maxDist 10, rate is 0.3 and the result is 70.
		float rate;
		if( dist > maxDist){
			rate = 1f;
		}
		else{
			rate = dist/ maxDist;
		}

		float calcedDam = dam - (dam * rate);
		return calcedDam;
	}

	// v1에서 v2의 각도는?
	public static float GetYRotFromVec( Vector2 v1, Vector2 v2)
	{
		// Atan2 takes x first, so this is the angle from +y toward +x, from -180 to 180 degrees,
		// of the vector from v2 to v1; v2 (0,0) and v1 (1,0) give 90.
		return Mathf.Atan2(v1.x - v2.x , v1.y - v2.y)*Mathf.Rad2Deg;
	}

	/// <summary>
	/// Uses the convention of GetYRotFromVec with negatives moved into 0 to 360: (-1,0) gives -90,
	/// which is returned as 270.
	/// </summary>
	public static float Vector2Angle( Vector2 vec)
	{
		float rot = Mathf.Atan2(vec.x ,vec.y)*Mathf.Rad2Deg;

		if(rot < 0)
		{
			return 360f + rot;
		}

		return rot;
	}
	// vv 가 src1 과 src2 사이에 있는가?
	public static bool isBetween( float vv , float src1,float src2)
	{
		// The bounds may come in either order, and both ends count as inside. The first branch
		// covers src1 < vv <= src2, the second src2 <= vv < src1, and the third vv == src1, which
		// also covers src1 == src2.
		if(src1 < vv && vv <= src2){
			return true;
		}
		else if(src1 > vv && src2 <= vv){
			return true;
		}
		else if(src1 == vv){
			return true;
		}
		return false;
	}
	// 방향에 따른 벡터



	public static Vector2 Angle2Vector( float angle)
	{

		// Reverses Vector2Angle: adding 270 and negating the sine maps 0 to (0,1) and 90 to (1,0),
		// so angles run clockwise from +y.
		float vv = angle + 270f;
		return new Vector2( Mathf.Cos( vv * Mathf.Deg2Rad), -Mathf.Sin(vv*Mathf.Deg2Rad));
	}
	// 두 벡터에 따른 회전.
	public static Quaternion GetRotFromVectors(Vector2 posStart, Vector2 posEnd)
	{
		// The angle of start to end is measured clockwise from +y and negated because Euler Z
		// turns counter-clockwise. The object's up axis then points at posEnd; e.g. an end at
		// (1,0) from the origin gives Z -90.
		float rot = Mathf.Atan2(posEnd.x - posStart.x, posEnd.y - posStart.y)*Mathf.Rad2Deg;
		return Quaternion.Euler(0,0, -rot);
	}

	#region 원형검사
	// 제곱근이 필요없으므로 성능이 조금 상승한다.
	public static float LengthDoubleVector2(Vector2 src, Vector2 dst)
	{
		// Callers compare this against a squared radius or a squared radius sum.
		return  ((src.x - dst.x)* (src.x - dst.x) + (src.y - dst.y)* (src.y - dst.y));
	}
	
	// 제곱근이 필요없으므로 성능이 조금 상승한다.
	public static float LengthDouble2(float srcX, float srcY, float dstX, float dstY)
	{
		return  ((srcX - dstX)* (srcX - dstX) + (srcY - dstY)* (srcY - dstY));
	}
	// 원통판정
	public static bool ContainPoint_inCircle( Vector2 posCircle, float radiusCircle, Vector2 point)
	{
		// The comparison is strict, so a point exactly on the edge counts as outside.
		float distDouble = LengthDoubleVector2(posCircle, point);
		if(distDouble < radiusCircle*radiusCircle){
			return true;
		}
		return false;
	}
	
	// 원을 도형으로 생각하고 서로 겹치는지 확인한다.
	public static bool OverlapCircle_inCircle( Vector2 srcPos, float srcRadius , Vector2 dstPos, float dstRadius)
	{
		// Overlap means the centre distance is below the radius sum; circles that only touch do
		// not count.
		float distDouble = LengthDoubleVector2( srcPos, dstPos);
		
		if( distDouble < (srcRadius+ dstRadius) *(srcRadius+ dstRadius) ){
			return true;
		}
		return false;
	}
	// 서로 겹치는가 (타원형).
	public static bool OverlapOval_inCircle( Vector2 srcPos, float srcRadius , Vector2 dstPos, float dstRadius)
	{
		// The squared y difference is multiplied by 4, as if dy were doubled, so the reach along y
		// is half the reach along x. With radii summing to 2, dx 1.5 overlaps (2.25 < 4) but dy
		// 1.5 does not (9 > 4).
		float distDouble = ((srcPos.x - dstPos.x)* (srcPos.x - dstPos.x) + (srcPos.y - dstPos.y)* (srcPos.y - dstPos.y)*4);
		
		if( distDouble < (srcRadius+ dstRadius) *(srcRadius+ dstRadius) ){
			return true;
		}
		return false;
	}
	#endregion

	#region 다각형, 선분 검사
	// 다각형 내의 점
	public static bool ContainPoint_inPoligon(List<Vector2> poligon, Vector2 point)
	{
		int count;
		int intersection;
		
		// Even-odd test with a ray cast downward from point: each edge whose line passes at or
		// below the point, within the edge's x span, adds one crossing. An empty list gives 0
		// crossings and false.
		count = poligon.Count;
		intersection = 0;
		for( int i = 0; i < count; ++i){
			Vector2 pt1, pt2;
			
			pt1 = poligon[i];
			// The last vertex pairs with poligon[0] to close the shape.
			if( i > count - 2){
				pt2 = poligon[0];
			}
			else{
				pt2 = poligon[i+1];
			}
			// pt1 과 pt2 의 x 좌표가 같다.
			if( pt2.x == pt1.x){
				// A vertical edge meets the vertical ray only by containing it. A point lying on
				// the edge returns true at once; otherwise the edge is skipped.
				if( pt2.x == point.x){
					if( pt2.y >= pt1.y){
						if( pt1.y <= point.y && point.y <= pt2.y)	return true;
					}
					else{
						if( pt2.y <= point.y && point.y <= pt1.y)	return true;
					}
				}
				continue; // 무시
			}
			else{
				bool isIntersection = false;
				
				// The x span is half-open, with the lower end in and the upper end out, so a
				// vertex where the boundary continues in the same x direction is counted by only
				// one of its two edges.
				if( pt1.x < pt2.x){
					if( pt1.x >	point.x || point.x >= pt2.x)	continue;
				}
				else{
					if( pt2.x >	point.x || point.x >= pt1.x)	continue;
				}

				// Evaluates the edge's line y = a*x + b at point.x, giving the height where the
				// ray would meet it.
				float a = (pt2.y - pt1.y) / (pt2.x - pt1.x);
				float b = pt1.y - (a * pt1.x);
				float pos = a * point.x + b;
				
				// 반직선이므로 위쪽에 있으면 통과
				if( pos > point.y)	continue;
				
				if( pt1.y > pt2.y){
					if( pt1.y >= pos && pt2.y <= pos)	isIntersection = true;
				}
				else{
					if( pt2.y >= pos && pt1.y <= pos)	isIntersection = true;
				}
				
				if( isIntersection)	intersection++;
			}
		}
		
		// An odd count means inside; e.g. one edge below the point and one above gives 1.
		if( intersection % 2 != 0)	return true;
		
		return false;
	}
	// 선분 교차 검사
	public static bool IsCross(Vector2 srcStartPt, Vector2 srcEndPt, Vector2 dstStartPt, Vector2 dstEndPt)
	{
		// 박스 검사
		if( srcStartPt.x < srcEndPt.x) {       // 첫 번째 직선 x 좌표 min, max 확인.
			// Rejects early when both dst ends lie past one x end of src. The y checks below do
			// the same, and extents that only touch are not rejected.
			if( srcEndPt.x < dstStartPt.x && srcEndPt.x < dstEndPt.x) return false;
			if( srcStartPt.x > dstStartPt.x && srcStartPt.x > dstEndPt.x) return false;
		} else {
			if( srcStartPt.x < dstStartPt.x && srcStartPt.x < dstEndPt.x) return false;
			if( srcEndPt.x > dstStartPt.x && srcEndPt.x > dstEndPt.x) return false;
		}
		
		if( srcStartPt.y < srcEndPt.y) {       // 첫 번째 직선 y 좌표 min, max 확인.
			if( srcEndPt.y < dstStartPt.y && srcEndPt.y < dstEndPt.y) return false;
			if( srcStartPt.y > dstStartPt.y && srcStartPt.y > dstEndPt.y) return false;
		} else {
			if( srcStartPt.y < dstStartPt.y && srcStartPt.y < dstEndPt.y) return false;
			if( srcEndPt.y > dstStartPt.y && srcEndPt.y > dstEndPt.y) return false;
		}
		
		// 선분 위의 점의 위치 계산.
		float tt = (dstEndPt.y - dstStartPt.y) * (srcEndPt.x - srcStartPt.x) - (dstEndPt.x - dstStartPt.x) * (srcEndPt.y - srcStartPt.y);
		// tt is the cross product of the two direction vectors. Zero means the segments are
		// parallel, so collinear overlapping segments also return false.
		if( tt == 0)	return false;         // 평행
		
		float t2 = (dstEndPt.x - dstStartPt.x) * (srcStartPt.y - dstStartPt.y) - (dstEndPt.y - dstStartPt.y) * (srcStartPt.x - dstStartPt.x);
		
		// t 가 [0, 1] 사이라면 교차
		float t = t2/tt;
		// t is the position along src (0 at srcStartPt, 1 at srcEndPt) and s, below, is the
		// position along dst; both ends are inclusive. src (0,0)-(2,0) with dst (1,-1)-(1,1) gives
		// tt 4, t2 2 and s2 2, so t = s = 0.5 and they cross at (1,0).
		if( t < 0.0f || t > 1.0f)	return false;       // 범위밖
		
		float s2 = (srcEndPt.x - srcStartPt.x) * (srcStartPt.y - dstStartPt.y) - (srcEndPt.y - srcStartPt.y) * (srcStartPt.x - dstStartPt.x);
		float s = s2/tt;
		if( s < 0.0f || s > 1.0f)	return false;
		
		return true;
	}
	#endregion

	// target 의 앞 위치.
	public static Vector2 GetPosFrontTarget( BTBaseActor src, BTBaseActor target)
	{
		// Returns a point at target's height, moved toward src's side by the sum of the two radii;
		// e.g. src at x 0, target at x 5, with radii 1 and 2, gives x 2. Equal x values take the +
		// side.
		Vector2 posSrc = src.GetPos();
		Vector2 posTarget = target.GetPos();

		Vector2 dstPos = posTarget;

		float rad = src.m_radiusSelf + target.m_radiusSelf;

		if( posSrc.x < posTarget.x){
			dstPos.x -= rad;
		}
		else{
			dstPos.x += rad;
		}
		return dstPos;
	}

	public static Vector2 GetOppositePosOfAttacker(Vector2 myPos, Vector2 attackerPos)
	{
		// Reflects attackerPos through myPos as 2*my - attacker: my (1,1) with attacker (0,3)
		// gives (2,-1).
		return new Vector2( (myPos.x + myPos.x - attackerPos.x),  (myPos.y + myPos.y - attackerPos.y));
	}

	// 속도에 따른 이동 위치.
	public static Vector2 GetRoughPos_withSpeed(Vector2 pos, Vector2 posTarget, float m_speed, float deltaTime)
	{
		// The step speed*deltaTime is split between the axes by each axis's share of the squared
		// offset, not by a normalised direction, so moveX + moveY equals the whole step. From
		// (0,0) to (3,4) with a step of 5, the shares 0.36 and 0.64 give (1.8, 3.2).
		float twoSq =(posTarget.x - pos.x)*(posTarget.x - pos.x);
		float twoSqy = (posTarget.y - pos.y)*(posTarget.y - pos.y);
		float rateX,rateY;
		
		// A zero offset means the position is already at the target, and returning early avoids
		// dividing by zero.
		if( (twoSqy+ twoSq) != 0){
			rateX = twoSq / (twoSqy + twoSq);
			rateY = twoSqy / (twoSqy + twoSq);
		}
		else{
			return pos;
		}
		
		float moveX = m_speed * deltaTime * rateX;
		float moveY = m_speed * deltaTime * rateY;
		
		float dstX;
		float dstY;
		
		// Each axis is clamped at the target, so a large step stops on it instead of passing it.
		if( posTarget.x >= pos.x){
			dstX = Mathf.Min(posTarget.x, pos.x + moveX);
		}
		else{
			dstX = Mathf.Max(posTarget.x, pos.x - moveX);
		}
		if( posTarget.y >= pos.y){
			dstY = Mathf.Min(posTarget.y, pos.y + moveY);
		}
		else{
			dstY = Mathf.Max(posTarget.y, pos.y - moveY);
		}
		return new Vector2(dstX, dstY);
	}
}
