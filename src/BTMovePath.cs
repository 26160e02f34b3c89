/*
 * Moves an object along a PathController path one frame step at a time by chaining BTMoveTo legs.
 * ResetInfo asks the controller for the point indices between start and end and aims the first
 * leg. Each Calc_NextPos call that finishes a leg aims the next leg at the following point, and
 * after the last point at the exact end. InitInfo must run once before ResetInfo, since it creates
 * the list and the mover. The offset is added to path points only when isForWalker is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTMovePath
{
    BTMoveTo m_movoTo;

    PathController m_pc;
    Vector2 m_endPos;
    float m_speed;

    List<int> m_pointIdxList;
    /// <summary>
    /// Index in m_pointIdxList of the point to aim at once the current leg ends.
    /// </summary>
    int m_pointIdx;

    Vector2 m_isOffsetPos;

    bool m_isStart;

    public BTMovePath()
    {

    }

    public void InitInfo(PathController pc, float speed, bool isForWalker, Vector2 offset)
    {
        m_pointIdxList = new List<int>();
        m_movoTo = new BTMoveTo();

        m_pc = pc;
        m_speed = speed;

        m_isOffsetPos = offset;
        if (!isForWalker)
        {
            m_isOffsetPos = Vector2.zero;
        }

        m_isStart = false;
    }

    public void ResetInfo(Vector2 start, Vector2 end, float speed)
    {
        m_pointIdxList.Clear();
        m_pc.MakePathList(start, end, m_pointIdxList);

        m_pointIdx = 0;

        if (m_pointIdxList.Count > 0)
        {
            int firstIdx = m_pointIdxList[m_pointIdx++];

            Vector2 offsetStartPos = m_pc.GetPos_AtPoint(firstIdx);

            offsetStartPos.x += m_isOffsetPos.x;
            offsetStartPos.y += m_isOffsetPos.y;

            m_movoTo.InitInfo(start, offsetStartPos, speed);
        }
        else
        {
            m_movoTo.InitInfo(start, end, speed);
        }

        m_endPos = end;

        m_speed = speed;

        m_isStart = true;
    }

    public void ResetSpeed(float speed)
    {
        m_speed = speed;
    }


    /// <summary>
    /// Trace with points [5, 8]: after ResetInfo the leg targets point 5 and m_pointIdx is 1.
    /// Finishing it starts a leg to point 8 (index 2), finishing that starts the last leg to
    /// m_endPos with no offset (index 3), and finishing that returns true. New legs start from the
    /// overshot newPos at m_speed, so ResetSpeed takes effect only from the next leg.
    /// </summary>
    public bool Calc_NextPos(out Vector2 newPos, out bool isLeft, out bool isMove_LR)
    {
        bool isReachedEnd = m_movoTo.Calc_NextPos(out newPos, out isLeft, out isMove_LR);

        // With no path points, the single leg set up by ResetInfo runs straight to end, so
        // reaching it ends the walk.
        if (isReachedEnd && m_pointIdxList.Count == 0)
        {
            return isReachedEnd;
        }

        if (isReachedEnd)
        {
            if (m_pointIdx < m_pointIdxList.Count)
            {
                int idx = m_pointIdxList[m_pointIdx];
                Vector2 startPos = m_pc.GetPos_AtPoint(idx);

                Vector2 offsetStartPos = startPos;
                offsetStartPos.x += m_isOffsetPos.x;
                offsetStartPos.y += m_isOffsetPos.y;

                m_movoTo.InitInfo(newPos, offsetStartPos, m_speed);

                isReachedEnd = false;
            }
            else if (m_pointIdx == m_pointIdxList.Count)
            {
                m_movoTo.InitInfo(newPos, m_endPos, m_speed);
                isReachedEnd = false;
            }
            m_pointIdx++;
        }

        return isReachedEnd;
    }

    public void Reset_CurrPos(Vector2 pos)
    {
        m_movoTo.Reset_CurrPos(pos);
    }

    /// <summary>
    /// Returns float.MaxValue before ResetInfo. Otherwise it measures from currPos to the
    /// controller point closest to it and adds that point's stored distance, whatever leg is
    /// active.
    /// </summary>
    public float GetDistance_ToDestination(Vector2 currPos)
    {
        if (m_isStart == false)
        {
            return float.MaxValue;
        }

        int nextIdx = m_pc.GetIdx_ClosestFrom(currPos);
        Vector2 nextPos = m_pc.GetPos_AtPoint(nextIdx);

        float destDistance = m_pc.GetDistance_AtPoint(nextIdx);

        float length = Formula.LengthDoubleVector2(currPos, nextPos) + destDistance;
        return length;
    }

    public int GetLastPointIndex(Vector2 currPos)
    {        
        return m_pc.GetIdx_ClosestFrom(currPos);
    }
}
