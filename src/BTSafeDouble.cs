/*
 * Holds a double shifted by a random whole-number offset from -1000 to 999 and removes the offset
 * on read. Each addition builds a new value with a fresh offset. Dispose zeroes both fields so
 * GetValue returns 0, the same as default(BTSafeDouble).
 */
using UnityEngine;

public struct BTSafeDouble
{
    double offset;
    double value;

    public BTSafeDouble(double value = 0)
    {
        offset = UnityEngine.Random.Range(-1000, 1000);
        this.value = value + offset;
    }

    public double GetValue()
    {
        return value - offset;
    }

    public void Dispose()
    {
        offset = 0;
        value = 0;
    }

    public void Assign(double v)
    {
        value = v + offset;
    }


    public override string ToString()
    {
        return GetValue().ToString();
    }

    public static BTSafeDouble operator +(BTSafeDouble f1, BTSafeDouble f2)
    {
        return new BTSafeDouble(f1.GetValue() + f2.GetValue());
    }

    public static BTSafeDouble operator +(BTSafeDouble f1, float f2)
    {
        return new BTSafeDouble(f1.GetValue() + f2);
    }
}
