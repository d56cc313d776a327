/*
 * Holds a 64-bit value as two 32-bit fields, with i1 as the high half and i2 as the low half, and
 * converts it to and from a DateTime through ToBinary and FromBinary.
 */
using System;

[Serializable]
public class SerDateTime {
	public int i1;
	public int i2;
	public long longval{
        get
        {
            // The uint cast stops sign extension: with i1 = 1 and i2 = -1 the result is
            // 0x1FFFFFFFF, not -1.
            return ((long)i1) << 32 | (uint)i2;
        }
		set {
			ulong uval = (ulong)value;
			i1 = (int)(uval >> 32);
			i2 = (int)(uval & 0xffffffff);
		}
	}


    // datetime conversion
    public DateTime d
    {
        get
        {
                long val = longval;
                DateTime res;
                try
                {
                    // A value that FromBinary rejects with ArgumentOutOfRangeException is logged
                    // and replaced by the current local time.
                    res = DateTime.FromBinary(val);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    UnityEngine.Debug.LogError("e=" + e);
                    res = DateTime.Now;
                }
                
                return res;
        }
        set
        {
            // ToBinary keeps the DateTime's Kind, so the getter gives back a local or UTC value as
            // it was stored.
            ulong uval = (ulong)value.ToBinary();
            i1 = (int)(uval >> 32);
            i2 = (int)(uval & 0xffffffff);
        }
    }
}
