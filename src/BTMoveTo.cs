/*
 * Moves a position in a straight line toward a target at a fixed speed per second. It reports when
 * both axes have passed the target, whether the motion faces left, and whether there is any
 * horizontal motion. Calc_NextPos steps from the position last set by InitInfo or Reset_CurrPos
 * and does not store the new one, so callers feed it back through Reset_CurrPos.
 */
using UnityEngine;

public class BTMoveTo
{
    Vector2 m_currentPos;
    Vector2 m_end;
    float m_speed;
    Vector2 m_directionV;

    bool m_isReachedEnd;

    public BTMoveTo()
    {

    }

    public void InitInfo(Vector2 start, Vector2 end, float speed)
    {
        m_isReachedEnd = false;

        m_currentPos = start;

        // The target is truncated toward zero to whole units, so (3.7, -2.4) becomes (3, -2). The
        // direction is then taken toward that truncated point.
        int rightSide = (int)end.x;
        int upSide = (int)end.y;

        m_end = new Vector2(rightSide, upSide);
        m_speed = speed;

        m_directionV = new Vector2(m_end.x - start.x, m_end.y - start.y);
        m_directionV.Normalize();
    }

    public bool Calc_NextPos(out Vector2 newPos, out bool isFlip, out bool isMove_LR)
    {
        // newPos is not clamped, so it can pass the target by up to one step.
        float nextX = m_currentPos.x + m_directionV.x * Time.deltaTime * m_speed;
        float nextY = m_currentPos.y + m_directionV.y * Time.deltaTime * m_speed;

        bool isReachedRight = false;


        isFlip = false;
        isMove_LR = true;
        if (m_directionV.x > 0)
        {
            if (nextX >= m_end.x)
            {
                isReachedRight = true;
            }
        }
        else if (m_directionV.x < 0)
        {
            isFlip = true;
          
            if (nextX <= m_end.x)
            {
                isReachedRight = true;
            }
        }
        else
        {
            // x는 동일하고 y만 올라가거나 내려가는 경우
            // 정답! x는 종료조건에 포함하지 않겠다.
            isReachedRight = true;
            isMove_LR = false;
        }

        bool isReachedUp = false;
        if (m_directionV.y > 0)
        {
            if (nextY >= m_end.y)
            {
                isReachedUp = true;
            }
        }
        else if (m_directionV.y < 0)
        {
            if (nextY <= m_end.y)
            {
                isReachedUp = true;
            }
        }
        else
        {
            // y는 동일하고 x만 움직이는 경우
            // 정답! y는 종료조건에 포함하지 않겠다.
            isReachedUp = true;
        }

        // Once set, the flag stays true until InitInfo. If start equals the truncated end, the
        // direction is zero and the first call already reports the end.
        if(isReachedUp && isReachedRight)
        {
            m_isReachedEnd = true;
        }

        Vector2 newVector = new Vector2(nextX, nextY);
        newPos = newVector;

        return m_isReachedEnd;
    }

    public void Reset_CurrPos(Vector2 pos)
    {
        m_currentPos = pos;
    }

    public bool IsReachedEnd()
    {
        return m_isReachedEnd;
    }
}
