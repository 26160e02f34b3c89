using UnityEngine;

/// <summary>
/// Int version of the offset value: the raw field holds the number plus a random offset.
/// </summary>
public struct BTSafeInt
{
    int offset;
    int value;

    public BTSafeInt(int value)
    {
        // The integer Random.Range overload gives an offset from -1000 to 999.
        offset = Random.Range(-1000, 1000);
        this.value = value + offset;
    }

    public int GetValue()
    {
        return value - offset;
    }

    public void Assign(int v)
    {
        value = v + offset;
    }

    /// <summary>
    /// Each result gets a new random offset of its own.
    /// </summary>
    public static BTSafeInt operator +(BTSafeInt i1, int i2)
    {
        return new BTSafeInt(i1.GetValue() + i2);
    }
}
