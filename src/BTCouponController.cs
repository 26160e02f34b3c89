/*
 * Keeps two separate character buffers, one for a coupon code and one for a save/load code, each
 * edited by appending, backspacing and clearing, then read back as a string. Init must run before
 * any other call, because both builders start null.
 */
using System.Text;
using UnityEngine;

public class BTCouponController : MonoBehaviour {
    private const int MAX_COUPON_LENGTH = 10;
    private const int MAX_SAVELOAD_CODE_LENGTH = 10;

    private StringBuilder sb;
    private StringBuilder _sb_saveload;

    public void Init()
    {
        sb = new StringBuilder();
        _sb_saveload = new StringBuilder();
    }

    public string GetCurrCouponText()
    {
        return sb.ToString();
    }

    public void AppendChar(char c)
    {
        // The check still passes at length 10, so the buffer can reach 11 characters before
        // further appends are ignored.
        if (sb.Length > MAX_COUPON_LENGTH)
            return;

        sb.Append(c);
    }

    public void BackSpace()
    {
        int len = sb.Length;
        if (len == 0)
            return;

        // Removes only the last character.
        sb.Remove(len - 1, 1);
    }

    public void Reset()
    {
        int len = sb.Length;
        sb.Remove(0, len);
    }

    public string Load_GetCurrLoadCodeText()
    {
        return _sb_saveload.ToString();
    }

    public void Load_AppendChar(char c)
    {
        // Same limit as the coupon buffer: at most 11 characters.
        if (_sb_saveload.Length > MAX_SAVELOAD_CODE_LENGTH)
            return;

        _sb_saveload.Append(c);
    }

    public void Load_BackSpace()
    {
        int len = _sb_saveload.Length;
        if (len == 0)
            return;

        _sb_saveload.Remove(len - 1, 1);
    }

    public void Load_Reset()
    {
        int len = _sb_saveload.Length;
        _sb_saveload.Remove(0, len);
    }
}
