/*
 * Shared base for visible objects: it holds alive and cloaking flags, an ally side and a cached 2D
 * position. Update refreshes that position from the transform each frame and keeps the previous
 * value. The Set*Pos methods write both the cache and the transform; all but SetPos take z from
 * BTZOrderController by layer. Core helpers add the m_posCore offset to the position.
 */
using UnityEngine;

/*
 *   게임상에 보이는 모든 모델/캐릭터/ 의 공통 부분
 *   베이스가 되는 클래스.. 
 * 
 */


public class BTBase : MonoBehaviour
{


    protected int   m_index;
    protected uint  m_id;

    private bool    m_isAlive;
    private bool    m_isCloaking;

    protected Defs.BTALLY_TYPE m_allyIndex; // 0:none 1:  2:

    [HideInInspector]
    public Vector2  m_posCore;      // local position of core with actor's position
    protected Vector2 m_pos;
    protected Vector2 m_prePos;

    public float m_radiusCore = 10f;
    public float m_radiusSelf = 25;

    protected virtual void Update()
    {
        // The old position is saved before the transform is read, so GetOffsetVetor2 reports the
        // latest frame's movement.
        m_prePos = m_pos;
        m_pos = new Vector2(transform.position.x, transform.position.y);
    }
    #region ~ functions ~    
    // 이걸 슈퍼에 넣으면.. 정말 망함..ㅜ
    public int GetIndex() { return m_index; }
    public uint GetID() { return m_id; }


    public void SetAlive(bool inOn)
    {
        m_isAlive = inOn;
    }

    public bool IsAlive()
    {
        return m_isAlive;
    }

    public void SetCloaking(bool isOn)
    {
        m_isCloaking = isOn;
    }

    public bool isCloaking()
    {
        return m_isCloaking;
    }

    /// <summary>
    /// Only an alive, uncloaked object can be detected; dead or cloaked objects return false.
    /// </summary>
    public bool isDetectable()
    {
        if (m_isAlive && !m_isCloaking)
            return true;

        return false;
    }


    public Vector2 GetOffsetVetor2()
    {
        // Previous minus current, so it points against the move: going from (0,0) to (3,4) gives
        // (-3,-4).
        return m_prePos - m_pos;
    }

    public Vector2 GetPos() { return m_pos; }
    public void SetPos(Vector2 pt)
    {
        m_prePos = m_pos;
        m_pos = pt;
        // Only x and y are replaced; the transform's existing z is kept, unlike the layer setters
        // below.
        Vector3 v3 = transform.position;
        v3.x = pt.x;
        v3.y = pt.y;

        transform.position = v3;


    }
    public void SetUnderPos(Vector2 pt)
    {
        m_prePos = m_pos;
        m_pos = pt;

        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForUnder(pt));
    }

    public void SetGroundPos(Vector2 pt)
    {
        m_prePos = m_pos;
        m_pos = pt;

        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForGroundObject(pt));
    }

    public void SetWingPos(Vector2 pt)
    {
        m_prePos = m_pos;
        m_pos = pt;

        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForWing(pt));
    }

    public void SetBulletPos(Vector2 pt)
    {
        m_prePos = m_pos;
        m_pos = pt;

        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForBullet(pt));
    }

    public void SetFXPos(Vector2 pt)
    {
        m_prePos = m_pos;
        m_pos = pt;

        transform.position = new Vector3(pt.x, pt.y, BTZOrderController.GetZOrderForFX(pt));
    }
    

    
    public void HeadFromTo(Vector2 from, Vector2 to)
    {
        
        transform.rotation = Formula.GetRotFromVectors(from, to);
    }

    public bool LinkFromTo(float originLength, Vector2 from, Vector2 to)
    {

        // A zero length would divide by zero, so the scale is left as it is and false is returned.
        if (originLength == 0)
            return false;
        
        float len = Vector2.Distance(from,to);
        // Stretches along local y only: a sprite 50 long linking points 100 apart gets scale_y 2.
        float scale_y = len / originLength;
        transform.localScale = new Vector3(1f, scale_y, 1f);
        
        return true;
    }

    public Vector2 GetLocalPos_Core()
    {
        return m_posCore;
    }

    public Vector2 GetPos_Core()
    {
        Vector2 pos = GetPos();
        return new Vector2(pos.x + m_posCore.x, pos.y + m_posCore.y);
    }


    public float GetRadius_core()
    {
        return m_radiusCore;
    }

    /// <summary>
    /// The core centre is the position plus m_posCore: at (10,20) with core (0,5) it is (10,25).
    /// </summary>
    public BTCoreST GetCoreSt()
    {
        Vector2 pos = GetPos();

        BTCoreST cst;
        cst.radius = m_radiusCore;
        cst.pos.x = pos.x + m_posCore.x;
        cst.pos.y = pos.y + m_posCore.y;
        cst.radius = m_radiusCore;
        return cst;
    }

    public Defs.BTALLY_TYPE GetAllyIndex()
    {
        return m_allyIndex;
    }

    /// <summary>
    /// ALLIANCE and ENEMY swap; any other side maps to NEUTRAL.
    /// </summary>
    public Defs.BTALLY_TYPE GetOppositeAllyIndex()
    {
        if (m_allyIndex == Defs.BTALLY_TYPE.ALLIANCE)
        {
            return Defs.BTALLY_TYPE.ENEMY;
        }
        else if (m_allyIndex == Defs.BTALLY_TYPE.ENEMY)
        {
            return Defs.BTALLY_TYPE.ALLIANCE;
        }

        return Defs.BTALLY_TYPE.NEUTRAL;
    }

    public void SetAllyIndex(Defs.BTALLY_TYPE type)
    {
        m_allyIndex = type;
    }


    /// <summary>
    /// Only ALLIANCE yields true; ENEMY and every other side yield false.
    /// </summary>
    public bool IsAlliance()
    {
        if (m_allyIndex == Defs.BTALLY_TYPE.ALLIANCE)
            return true;
        else if (m_allyIndex == Defs.BTALLY_TYPE.ENEMY)
            return false;

        return false;
    }

    #endregion


    #region ~ Unity Functions ~
    #endregion

}
