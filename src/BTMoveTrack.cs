/*
 * Steps a position toward a destination that may change on every call. Each axis is clamped onto
 * the destination once it is crossed, so the result never overshoots. Only the speed and the last
 * reached flag are kept; the caller passes the current and destination positions each time.
 */
using UnityEngine;

public class BTMoveTrack
{
    float m_speed;

    bool m_isReachedEnd;

    public BTMoveTrack()
    {

    }

    public void InitInfo(float speed)
    {
        m_isReachedEnd = false;
        ResetSpeed(speed);
    }

    public void ResetSpeed(float speed)
    {
        m_speed = speed;
    }

    /// <summary>
    /// Returns true when the step faces right or moves straight up or down (dirV.x &gt;= 0), and
    /// false when it faces left.
    /// </summary>
    public bool CalcPos(Vector2 currPos, Vector2 destPos, out Vector2 newPos)
    {
        // Recomputed on every call, so IsReachedEnd reflects only the latest CalcPos.
        m_isReachedEnd = false;

        Vector2 dirV = destPos - currPos;
        dirV.Normalize();

        int verticalDir;

        if (dirV.y > 0)
        {
            verticalDir = 1;
        }
        else if (dirV.y < 0)
        {
            verticalDir = -1;
        }
        else
        {
            verticalDir = 0;
        }

        int horizonDir;
        if (dirV.x > 0)
        {
            horizonDir = 1;
        }
        else if (dirV.x < 0)
        {
            horizonDir = -1;
        }
        else
        {
            horizonDir = 0;
        }

        float nextX = currPos.x + dirV.x * Time.deltaTime * m_speed;
        float nextY = currPos.y + dirV.y * Time.deltaTime * m_speed;

            
        bool isReachedRight = false;
        // An axis with no movement counts as reached. Example: currPos (0,0), destPos (1,0), speed
        // 10 and deltaTime 0.2 give nextX 2, which is clamped to 1. The y axis is reached at once,
        // so the end is reached.
        if (horizonDir == 0)
        {
            isReachedRight = true;
        }
        else if (horizonDir == 1)
        {
            if (nextX >= destPos.x)
            {
                nextX = destPos.x;
                isReachedRight = true;
            }
        }
        else if (horizonDir == -1)
        {
            if (nextX <= destPos.x)
            {
                nextX = destPos.x;
                isReachedRight = true;
            }
        }
        else
        {
            Debug.LogError("isReachedRight Error");
        }

        bool isReachedUp = false;
        if (verticalDir == 0)
        {
            isReachedUp = true;
        }
        else if (verticalDir == 1)
        {
            if (nextY >= destPos.y)
            {
                nextY = destPos.y;
                isReachedUp = true;
            }
        }
        else if (verticalDir == -1)
        {
            if (nextY <= destPos.y)
            {
                nextY = destPos.y;                
                isReachedUp = true;
            }
        }
        else
        {
            Debug.LogError("isReachedUp Error");
        }

        if (isReachedUp && isReachedRight)
        {
            m_isReachedEnd = true;
        }

        newPos.x = nextX;
        newPos.y = nextY;

        return dirV.x >= 0 ? true : false;
    }

    public bool IsReachedEnd()
    {
        return m_isReachedEnd;
    }

    public float GetSpeed()
    {
        return m_speed;
    }
}
