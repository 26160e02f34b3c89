/*
 * Stores a float shifted by a random whole-number offset in [-1000, 999] and subtracts it on read.
 * Each addition creates a new instance with a fresh offset.
 */
using UnityEngine;

public struct BTSafeFloat
{
    float offset;
    float value;

    public BTSafeFloat(float value = 0)
    {
        offset = Random.Range(-1000, 1000);
        this.value = value + offset;
    }

    public float GetValue()
    {
        return value - offset;
    }

    /// <summary>
    /// Zeroing both fields makes GetValue return 0.
    /// </summary>
    public void Dispose()
    {
        offset = 0f;
        value = 0f;
    }

    public void Assign(float v)
    {
        value = v + offset;
    }

    public override string ToString()
    {
        return GetValue().ToString();
    }


    public static BTSafeFloat operator +(BTSafeFloat f1, BTSafeFloat f2)
    {
        return new BTSafeFloat(f1.GetValue() + f2.GetValue());
    }

    public static BTSafeFloat operator +(BTSafeFloat f1, float f2)
    {
        return new BTSafeFloat(f1.GetValue() + f2);
    }
}
