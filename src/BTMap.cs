/*
 * Parses a comma-separated map string: fields 0 and 1 are width and height, 2 and 3 the minimum x
 * and y, and 4 and 5 the maximum. A field that fails to parse becomes 0, and fewer than six fields
 * throws IndexOutOfRangeException.
 */
using UnityEngine;

public class BTMap : MonoBehaviour
{
    public Rect m_destination;

    public float m_minX;
    public float m_minY;
    public float m_maxX;
    public float m_maxY;

    public void InitMapInfo(string mapName)
    {
        string[] values = mapName.Split(","[0]);

        float width, height;
        float.TryParse(values[0], out width);
        float.TryParse(values[1], out height);


        float min_map_x, min_map_y;
        float.TryParse(values[2], out min_map_x);
        float.TryParse(values[3], out min_map_y);
        m_minX = min_map_x;
        m_minY = min_map_y;

        float max_map_x, max_map_y;
        float.TryParse(values[4], out max_map_x);
        float.TryParse(values[5], out max_map_y);
        m_maxX = max_map_x;
        m_maxY = max_map_y;

        // The rect's corner sits at half its size, so 200,100 spans (100,50) to (300,150).
        m_destination = new Rect(width*0.5f, height*0.5f, width, height);
        
    }

    

    public Rect GetVictoryRect()
    {
        return m_destination;
    }

    public Vector4 GetMinMaxMap()
    {
        return new Vector4(m_minX, m_minY, m_maxX, m_maxY);
    }

    public Vector4 GetWH()
    {
        Vector2 min = new Vector2(m_minX, m_minY);
        Vector2 max = new Vector2(m_maxX, m_maxY);
        // Width and height are max minus min, widened to a Vector4 whose z and w are 0.
        Vector2 result = max - min;
        return result;
    }

   
}
