/*
 * Persists typed player settings in Unity PlayerPrefs or in SecurePrefs, chosen per value by the
 * crypt flag, and raises change events. Each scalar wrapper loads its value on first read and
 * keeps it in memory. On set it writes the value back, raises the PluginScript save flag through
 * Save, then fires onchange. Floats and doubles are stored as raw bit patterns, date-times as two
 * ints and enums as their int value. The packed array types instead keep a dictionary backed by
 * one binary file and write it at most once per late update. Indexes missing from that file are
 * read from prefs keys derived from key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Base for every wrapper: key names the stored entry, crypt picks SecurePrefs over PlayerPrefs,
/// and the static helpers route each read and write by that flag.
/// </summary>
[Serializable]
public abstract class PlayerPreferenceRoot
{
    public string key;
    public bool crypt;
    /// <summary>
    /// Starts false so the first read loads from storage; once a subclass sets it on read or write,
    /// the in-memory copy is used instead of storage.
    /// </summary>
    protected bool initialized = false;

    /// <summary>
    /// Lets callers subscribe without knowing the value type; each subclass wraps the Action in a
    /// lambda, so a subscriber added here can't later be removed with removeObserver.
    /// </summary>
    public abstract void addOnChange(Action a);


    /// <summary>
    /// Reinterprets the four bytes of an int as a float with no numeric conversion; iof is the
    /// inverse, so itf(iof(f)) gives back f bit for bit. Example: 1.0f has bits 0x3F800000, so
    /// iof(1.0f) is 1065353216.
    /// </summary>
    public static float itf(int i)
    {
        var b = BitConverter.GetBytes(i);
        var f = BitConverter.ToSingle(b, 0);
        return f;
    }

    public static int iof(float f)
    {
        var b = BitConverter.GetBytes(f);
        var i = BitConverter.ToInt32(b, 0);
        return i;
    }


    /// <summary>
    /// Floats pass through the int store as bit patterns; the default is encoded the same way, so
    /// an absent key returns defaultValue exactly.
    /// </summary>
    public static float GetFloat(bool crypt, string key, float defaultValue)
    {
        return itf(GetInt(crypt, key, iof(defaultValue)));
    }

    public static void SetFloat(bool crypt, string key, float value)
    {
        SetInt(crypt, key, iof(value));
    }

    public static int GetInt(bool crypt, string key, int defaultValue)
    {
        if (crypt)
            return SecurePrefs.GetInt(key, defaultValue);
        else
            return PlayerPrefs.GetInt(key, defaultValue);
    }

    /// <summary>
    /// Only a stored 1 reads as true and any other int reads as false; the default maps true to 1
    /// and false to 0 so an absent key returns defaultValue.
    /// </summary>
    public bool GetBool(bool crypt, string key, bool defaultValue)
    {
        return GetInt(crypt, key, defaultValue ? 1 : 0) == 1;
    }


    public static void SetInt(bool crypt, string key, int value)
    {
        if (crypt)
            SecurePrefs.SetInt(key, value);
        else
            PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(bool crypt, string key, string defaultValue)
    {
        if (crypt)
            return SecurePrefs.GetString(key, defaultValue);
        else
            return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(bool crypt, string key, string value)
    {
        if (crypt)
            SecurePrefs.SetString(key, value);
        else
            PlayerPrefs.SetString(key, value);
    }
    /// <summary>
    /// Persists nothing itself; it only raises toSavePlayerPrefs on PluginScript.Instance, so that
    /// instance must exist before any setter here runs.
    /// </summary>
    public static void Save(bool crypt)
    {
        PluginScript.Instance.toSavePlayerPrefs = true;
    }

    public static bool HasKey(bool crypt, string k)
    {
        if (crypt)
            return SecurePrefs.HasKey(k);
        else
            return PlayerPrefs.HasKey(k);
    }
}




/// <summary>
/// Int preference; Get, Set, addObserver and removeObserver are thin wrappers over val and
/// onchange.
/// </summary>
[Serializable]
public class PlayerPreference : PlayerPreferenceRoot, IObservable<int>
{
    public int defaultValue;
    int val_;
    /// <summary>
    /// Starting with a no-op handler lets the setter invoke onchange without a null check, even
    /// after every observer has been removed.
    /// </summary>
    public event Action<int> onchange = i => { };

    public override void addOnChange(Action a) { onchange += i => a(); }

    public void removeObserver(Action<int> act)
    {
        onchange -= act;
    }


    public int val
    {
        get
        {
            // The first read takes the stored value, or defaultValue when the key is absent, and
            // caches it.
            if (!initialized)
            {
                val_ = GetInt(crypt, key, defaultValue);
                initialized = true;
            }
            return val_;
        }
        set
        {
            // Skips only when the value is already loaded and unchanged; a set before any read
            // always writes and notifies, even if storage holds the same number.
            if (initialized && val_ == value)
                return;
            // The cache and flag are updated before storing and notifying, so a handler that reads
            // val sees the new value without reloading.
            val_ = value;
            initialized = true;
            SetInt(crypt, key, val_);
            PlayerPreference.Save(crypt);
            onchange(val_);
        }
    }


    public int Get()
    {
        return val;
    }

    public void Set(int value)
    {
        val = value;
    }

    public void addObserver(Action<int> a)
    {
        onchange += a;
    }
}

/// <summary>
/// Int balance that also tracks the running total of decreases: the value is stored under
/// key[current] and the total under key[spend_long] as a decimal string, since a long doesn't fit
/// the int store.
/// </summary>
[Serializable]
public class PlayerPreferenceTransaction : PlayerPreferenceRoot, IObservable<int>
{
    public int defaultValue;
    int val_;
    /// <summary>
    /// Sum of every decrease applied through val; increases never reduce it.
    /// </summary>
    long spent_;

    public event Action<int> onchange = i => { };
    /// <summary>
    /// Raised after onchange on each real change made through val, with the new value and the
    /// updated spent total.
    /// </summary>
    public event Action<int, long> onchangeSpent = (i, j) => { };

    public int Get()
    {
        return val;
    }

    public void Set(int value)
    {
        val = value;
    }

    public void addObserver(Action<int> a)
    {
        onchange += a;
    }

    public void removeObserver(Action<int> act)
    {
        onchange -= act;
    }

    public override void addOnChange(Action a)
    {
        onchange += i => a();
    }

    /// <summary>
    /// Loads value and spent together, once. If key[spend_long] is absent its default "---" can't
    /// parse as a long, so spent falls back to the int under key[spend], and to 0 if that is absent
    /// too.
    /// </summary>
    void init()
    {
        if (!initialized)
        {
            val_ = GetInt(crypt, key + "[current]", defaultValue);

            if (!long.TryParse(GetString(crypt, key + "[spend_long]", "---"), out spent_))
            {
                spent_ = GetInt(crypt, key + "[spend]", 0);
            }

            initialized = true;
        }
    }

    public int val
    {
        get
        {
            init();

            return val_;
        }
        set
        {
            init();

            // Equal values exit before anything is stored or raised.
            if (val_ == value) return;

            // Only decreases count as spending. Example: val_ 100 set to 70 adds 30 to spent_;
            // setting it to 120 afterwards leaves spent_ at 30.
            if (value > val_)
            {
                val_ = value;
            }
            else
            {
                spent_ += (val_ - value);
                val_ = value;
            }

            initialized = true;

            // Both keys are written on each change and spent always in string form, so key[spend]
            // is only ever read.
            SetInt(crypt, key + "[current]", val_);
            SetString(crypt, key + "[spend_long]", spent_.ToString());
            Save(crypt);

            onchange(val_);
            onchangeSpent(val_, spent_);
        }
    }

    public long spent { get { init(); return spent_; } }

    /// <summary>
    /// Replaces value and spent together without the decrease accounting; it returns early only
    /// when both already match, then writes both keys and raises onchange but not onchangeSpent.
    /// </summary>
    public void unsafeForce(int val, long spent)
    {
        init();

        if (val_ == val && spent_ == spent)
            return;

        val_ = val;
        spent_ = spent;

        SetInt(crypt, key + "[current]", val_);
        SetString(crypt, key + "[spend_long]", spent_.ToString());
        Save(crypt);

        onchange(val_);

    }
}

/// <summary>
/// Double preference stored as a string holding the decimal form of its 64-bit pattern, which keeps
/// full precision that the int store can't hold.
/// </summary>
[Serializable]
public class PlayerPreferenceDouble : PlayerPreferenceRoot
{
    public double defaultValue;
    double val_;
    public event Action<double> onchange = i => { };

    public override void addOnChange(Action a) { onchange += i => a(); }

    /// <summary>
    /// Parses the stored text as a long and reinterprets its bits; long.Parse throws if the stored
    /// text isn't an integer. Example: 1.0 has bits 4607182418800017408 and is stored as that text.
    /// </summary>
    double itf(string i)
    {
        var l = long.Parse(i);
        var f = BitConverter.Int64BitsToDouble(l);
        return f;
    }

    string iof(double f)
    {
        var l = BitConverter.DoubleToInt64Bits(f);
        return string.Empty + l;
    }

    public double val
    {
        get
        {
            if (!initialized)
            {
                // The default is encoded the same way, so an absent key decodes back to
                // defaultValue exactly.
                val_ = itf(GetString(crypt, key, iof(defaultValue)));
                initialized = true;
            }
            return val_;
        }
        set
        {
            if (initialized && val_ == value)
                return;
            val_ = value;
            initialized = true;
            SetString(crypt, key, iof(val_));
            PlayerPreferenceDouble.Save(crypt);
            onchange(val_);
        }
    }
}

/// <summary>
/// Float preference stored as an int bit pattern through GetFloat and SetFloat.
/// </summary>
[Serializable]
public class PlayerPreferenceFloat : PlayerPreferenceRoot
{
    public float defaultValue;
    float val_;
    public event Action<float> onchange = i => { };

    public override void addOnChange(Action a) { onchange += i => a(); }

    public float val
    {
        get
        {
            if (!initialized)
            {
                val_ = GetFloat(crypt, key, defaultValue);
                initialized = true;
            }
            return val_;
        }
        set
        {
            // Compared with ==, so NaN never equals itself and setting NaN always writes and
            // notifies.
            if (initialized && val_ == value)
                return;
            val_ = value;
            initialized = true;
            SetFloat(crypt, key, val_);
            PlayerPreferenceFloat.Save(crypt);
            onchange(val_);
        }
    }
}

/// <summary>
/// Bool preference stored as int 1 or 0; as in GetBool, only a stored 1 reads back as true.
/// </summary>
[Serializable]
public class PlayerPreferenceBool : PlayerPreferenceRoot
{
    public bool defaultValue;
    bool val_;
    public event Action<bool> onchange = i => { };

    public override void addOnChange(Action a) { onchange += i => a(); }

    public bool val
    {
        get
        {
            if (!initialized)
            {
                val_ = GetInt(crypt, key, defaultValue ? 1 : 0) == 1;
                initialized = true;
            }
            return val_;
        }
        set
        {
            if (initialized && val_ == value)
                return;
            val_ = value;
            initialized = true;
            SetInt(crypt, key, val_ ? 1 : 0);
            PlayerPreferenceBool.Save(crypt);
            onchange(val_);
        }
    }
}

[Serializable]
public class PlayerPreferenceString : PlayerPreferenceRoot
{
    public string defaultValue;
    string val_;
    public event Action<string> onchange = i => { };

    public override void addOnChange(Action a) { onchange += i => a(); }

    public string val
    {
        get
        {
            if (!initialized)
            {
                val_ = GetString(crypt, key, defaultValue);
                initialized = true;
            }
            return val_;
        }
        set
        {
            // Compared by content with Equals, so an equal string from another source still skips
            // the write and the event.
            if (initialized && val_.Equals(value))
                return;
            val_ = value;
            initialized = true;
            PlayerPreferenceString.SetString(crypt, key, val_);
            PlayerPreferenceString.Save(crypt);
            onchange(val_);
        }
    }
}



/// <summary>
/// Keeps a SerDateTime split into two ints under key.i1 and key.i2, exposed as a DateTime through
/// val and as a long through longval.
/// </summary>
[Serializable]
public class PlayerPreferenceDateTime : PlayerPreferenceRoot
{
    public SerDateTime defaultValue;
    SerDateTime val_;
    public event Action<DateTime> onchange = i => { };

    public override void addOnChange(Action a) { onchange += i => a(); }

    /// <summary>
    /// Whether stored data exists is judged by key.i1 alone; if it is present both ints are read,
    /// otherwise the value is copied from defaultValue.d.
    /// </summary>
    void init()
    {
        if (!initialized)
        {
            if (val_ == null)
                val_ = new SerDateTime();
            if (HasKey(crypt, key + ".i1"))
            {
                val_.i1 = GetInt(crypt, key + ".i1", 0);
                val_.i2 = GetInt(crypt, key + ".i2", 0);
            }
            else
                val_.d = defaultValue.d;
            initialized = true;
        }
    }

    public long longval
    {
        get
        {
            init();
            return val_.longval;
        }
        // Changes only the in-memory value: nothing is written and no event fires until val is
        // set.
        set
        {
            init();
            val_.longval = value;
        }
    }

    public DateTime val
    {
        get
        {
            init();

            return val_.d;
        }
        // No equality check: each set writes both ints, raises the save flag and fires onchange,
        // even for an unchanged time.
        set
        {
            init();
            val_.d = value;
            initialized = true;

            PlayerPreferenceRoot.SetInt(crypt, key + ".i1", val_.i1);
            PlayerPreferenceRoot.SetInt(crypt, key + ".i2", val_.i2);
            PlayerPreferenceRoot.Save(crypt);
            onchange(val_.d);
        }
    }
}




public abstract class PlayerPreferenceEnumRoot : PlayerPreferenceRoot
{

}

/// <summary>
/// Enum preference stored as its int value; defaultValue holds a member name, parsed with
/// Enum.Parse, which throws if the name isn't a member of E.
/// </summary>
[Serializable]
public class PlayerPreferenceEnum<E> : PlayerPreferenceEnumRoot
{

    public string defaultValue;
    E val_;
    public event Action<E> onchange = _ => { };

    public override void addOnChange(Action a) { onchange += _ => a(); }

    public E val
    {
        get
        {
            if (!initialized)
            {
                val_ = (E)Enum.ToObject(typeof(E), GetInt(crypt, key, Convert.ToInt32(Enum.Parse(typeof(E), defaultValue))));
                initialized = true;
            }
            return val_;
        }
        set
        {
            // Unlike the scalar wrappers there is no equality check, so every set writes, raises
            // the save flag and notifies.
            val_ = value;
            initialized = true;
            SetInt(crypt, key, Convert.ToInt32(val_));
            Save(crypt);
            if (onchange != null)
                onchange(val_);
        }
    }
} 




/// <summary>
/// Builds per-element prefs keys from key: for key "grid", key_(3) is "grid[3]" and key_(1,2) is
/// "grid[1,2]".
/// </summary>
public abstract class PlayerPreferenceArrayRoot : PlayerPreferenceRoot
{
    protected string key_(int index)
    {
        return key + "[" + index + "]";
    }

    protected string key_(int index1, int index2)
    {
        return key + "[" + index1 + "," + index2 + "]";
    }

    protected string key_(int index1, int index2, int index3)
    {
        return key + "[" + index1 + "," + index2 + "," + index3 + "]";
    }
}


/// <summary>
/// Array storage kept in one binary file per key, named key plus ".data" inside
/// Application.persistentDataPath.
/// </summary>
public abstract class PlayerPreferenceArrayPackedRoot : PlayerPreferenceArrayRoot
{
    /// <summary>
    /// True while a WriteFile is pending on onLateUpdate; each subclass clears it when it writes.
    /// </summary>
    public bool dirty;
    public string filename { get { return Path.Combine(Application.persistentDataPath, key + ".data"); } }
    protected abstract void WriteFile();

    /// <summary>
    /// Subscribes WriteFile only once; further changes before it runs just update the cache and are
    /// all written in the same pass.
    /// </summary>
    protected void Save()
    {
        if (dirty)
        {
            return;
        }
        dirty = true;
        PluginScript.Instance.onLateUpdate += WriteFile;
    }
}



/// <summary>
/// Sparse int array whose entries live in a dictionary loaded from the file on first access;
/// indexes absent from it are read from the prefs key key_(index).
/// </summary>
[Serializable]
public class PlayerPreferenceArrayIntPackaged : PlayerPreferenceArrayPackedRoot, IPlayerPreferenceArrayInt
{
    public int defaultValue;

    Dictionary<int, int> cached;

    public event Action<int, int> onchange = (index, val) => { };

    /// <summary>
    /// Layout: byte 0 must be 0, then 8-byte records of index and value as BitConverter ints.
    /// Example: the single entry 3 → 7 takes 1 + 8 = 9 bytes. A missing file or a different first
    /// byte gives an empty dictionary; a later record for an index overwrites an earlier one.
    /// </summary>
    Dictionary<int, int> ReadFile()
    {
        var data = File.Exists(filename) ? File.ReadAllBytes(filename) : null;
        if (data != null && data[0] == 0)
        {
            var n = new Dictionary<int, int>();
            var a = 8;
            for (int i = 1; i < data.Length; i += a)
            {
                int index = BitConverter.ToInt32(data, i);
                int val = BitConverter.ToInt32(data, i + 4);

                n[index] = val;
            }
            return n;
        }

        return new Dictionary<int, int>();
    }

    /// <summary>
    /// Runs from onLateUpdate: it unsubscribes itself and clears dirty before writing, so the next
    /// change schedules a fresh write. The whole file is rebuilt from cached each time.
    /// </summary>
    protected override void WriteFile()
    {
        if (!dirty)
            return;

        PluginScript.Instance.onLateUpdate -= WriteFile;
        dirty = false;

        var data = new List<byte>();
        data.Add(0);
        foreach (var item in cached)
        {
            data.AddRange(BitConverter.GetBytes(item.Key));
            data.AddRange(BitConverter.GetBytes(item.Value));
        }

        File.WriteAllBytes(filename, data.ToArray());
    }

    /// <summary>
    /// Entries in cached take precedence; otherwise the prefs key is read on every call and the
    /// result isn't added to cached, so it never reaches the file.
    /// </summary>
    int get(int index)
    {
        if (cached == null)
            cached = ReadFile();

        if (cached.ContainsKey(index))
            return cached[index];
        else
            return GetInt(crypt, key_(index), defaultValue);

    }

    public int this[int index]
    {
        get
        {
            return get(index);
        }
        // Writes touch only cached and the file, never the prefs key, so from then on that index
        // is served from the file.
        set
        {
            if (cached == null)
                cached = ReadFile();

            cached[index] = value;
            Save();

            onchange(index, value);
        }
    }

    public override void addOnChange(Action a) { onchange += (i,j) => a(); }
}



/// <summary>
/// Same scheme as the int array with 5-byte records: a 4-byte index and BitConverter's 1-byte bool,
/// which reads back as true for any non-zero byte.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayBoolPackaged : PlayerPreferenceArrayPackedRoot, IPlayerPreferenceArrayBool
{
    public bool defaultValue;

    Dictionary<int, bool> cached;

    public event Action<int, bool> onchange = (index, val) => { };

    Dictionary<int, bool> ReadFile()
    {
        var data = File.Exists(filename) ? File.ReadAllBytes(filename) : null;
        if (data != null && data[0] == 0)
        {
            var n = new Dictionary<int, bool>();
            var a = 5;
            for (int i = 1; i < data.Length; i += a)
            {
                int index = BitConverter.ToInt32(data, i);
                bool val = BitConverter.ToBoolean(data, i + 4);

                n[index] = val;
            }
            
            return n;
        }

        return new Dictionary<int, bool>();

    }

    protected override void WriteFile()
    {
        if (!dirty)
            return;
        
        PluginScript.Instance.onLateUpdate -= WriteFile;
        dirty = false;

        var data = new List<byte>();

        data.Add(0);

        foreach (var item in cached)
        {
            data.AddRange(BitConverter.GetBytes(item.Key));
            data.AddRange(BitConverter.GetBytes(item.Value));
        }

        File.WriteAllBytes(filename, data.ToArray());
    }

    /// <summary>
    /// The prefs fallback goes through GetBool, so only a stored 1 counts as true.
    /// </summary>
    bool get(int index)
    {
        if (cached == null)
            cached = ReadFile();
        if (cached.ContainsKey(index))

            return cached[index];
        else
            return GetBool(crypt, key_(index), defaultValue);

    }

    public bool this[int index]
    {
        get
        {
            return get(index);
        }
        set
        {
            if (cached == null)
                cached = ReadFile();
            cached[index] = value;
            Save();

            onchange(index, value);
        }
    }

    public override void addOnChange(Action a) { onchange += (i,j) => a(); }


}




/// <summary>
/// Same scheme with 12-byte records: index, then the SerDateTime's i1 and i2.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayDateTimePackaged : PlayerPreferenceArrayPackedRoot, IPlayerPreferenceArrayDateTime
{
    public SerDateTime defaultValue;

    Dictionary<int, DateTime> cached;

    public event Action<int, DateTime> onchange = (index, val) => { };

    Dictionary<int, DateTime> ReadFile()
    {
        var data = File.Exists(filename) ? File.ReadAllBytes(filename) : null;
        if (data != null && data[0] == 0)
        {
            var n = new Dictionary<int, DateTime>();
            var a = 12;
            // One SerDateTime is reused as a converter; each DateTime is copied out through x.d
            // before the next record overwrites i1 and i2.
            var x = new SerDateTime();

            for (int i = 1; i < data.Length; i += a)
            {
                int index = BitConverter.ToInt32(data, i);

                x.i1 = BitConverter.ToInt32(data, i + 4);
                x.i2 = BitConverter.ToInt32(data, i + 8);

                n[index] = x.d;
            }

            return n;
        }

        return new Dictionary<int, DateTime>();

    }

    protected override void WriteFile()
    {
        if (!dirty)
            return;

        PluginScript.Instance.onLateUpdate -= WriteFile;
        dirty = false;

        var data = new List<byte>();

        data.Add(0);

        // Each cached DateTime is split into i1 and i2 by assigning it to the shared converter
        // before its two ints are appended.
        var x = new SerDateTime();

        foreach (var item in cached)
        {
            x.d = item.Value;
            data.AddRange(BitConverter.GetBytes(item.Key));
            data.AddRange(BitConverter.GetBytes(x.i1));
            data.AddRange(BitConverter.GetBytes(x.i2));
        }

        File.WriteAllBytes(filename, data.ToArray());
    }

    DateTime get(int index)
    {
        if (cached == null)
            cached = ReadFile();
        if (cached.ContainsKey(index))

            return cached[index];
        else
        {
            // For indexes absent from the file, the value is built from the ints under key.i1 and
            // key.i2, with defaultValue's halves as defaults; those keys don't include the index.
            var s = new SerDateTime();
            s.i1 = GetInt(crypt, key + ".i1", defaultValue.i1);
            s.i2 = GetInt(crypt, key + ".i2", defaultValue.i2);
            return s.d;
        }

    }

    public DateTime this[int index]
    {
        get
        {
            return get(index);
        }
        set
        {
            if (cached == null)
                cached = ReadFile();
            cached[index] = value;
            Save();

            onchange(index, value);
        }
    }

    public override void addOnChange(Action a) { onchange += (i, j) => a(); }

}


/// <summary>
/// Sparse 2D int array keyed by a Tuple of both indexes; records are 12 bytes holding index1,
/// index2 and value.
/// </summary>
[Serializable]
public class PlayerPreferenceArray2DIntPackaged : PlayerPreferenceArrayPackedRoot, IPlayerPreferenceArray2DInt
{
    public int defaultValue;

    Dictionary<Tuple<int, int>, int> cached;

    public event Action<int, int, int> onchange = (index1, index2, val) => { };

    Dictionary<Tuple<int, int>, int> ReadFile()
    {
        var data = File.Exists(filename) ? File.ReadAllBytes(filename) : null;
        if (data != null && data[0] == 0)
        {
            var n = new Dictionary<Tuple<int, int>, int>();
            var a = 12;
            for (int i = 1; i < data.Length; i += a)
            {
                int index1 = BitConverter.ToInt32(data, i);
                int index2 = BitConverter.ToInt32(data, i + 4);
                var index = new Tuple<int, int>(index1, index2);
                int val = BitConverter.ToInt32(data, i + 8);


                n[index] = val;
            }

            return n;
        }

        return new Dictionary<Tuple<int, int>, int>();
    }

    protected override void WriteFile()
    {
        if (!dirty)
            return;

        PluginScript.Instance.onLateUpdate -= WriteFile;
        dirty = false;

        var data = new List<byte>();

        data.Add(0);

        foreach (var item in cached)
        {
            data.AddRange(BitConverter.GetBytes(item.Key.f1));
            data.AddRange(BitConverter.GetBytes(item.Key.f2));
            data.AddRange(BitConverter.GetBytes(item.Value));
        }

        File.WriteAllBytes(filename, data.ToArray());
    }

    int get(int index1, int index2) { return get(new Tuple<int, int>(index1, index2)); }

    /// <summary>
    /// Falls back to the prefs key key_(f1, f2), for example "grid[1,2]", which is read each call
    /// and not added to cached.
    /// </summary>
    int get(Tuple<int, int> index)
    {
        if (cached == null)
            cached = ReadFile();
        
        if (cached.ContainsKey(index))
            return cached[index];
        else
            return GetInt(crypt, key_(index.f1, index.f2), defaultValue);

    }

    public int this[int index1, int index2]
    {
        get
        {
            return get(index1, index2);
        }
        set
        {
            // A new Tuple is built per set; the entry goes only into cached and the file, never
            // into the prefs key.
            var index = new Tuple<int, int>(index1, index2);
            if (cached == null)
                cached = ReadFile();
            
            cached[index] = value;
            Save();

            onchange(index1, index2, value);
        }
    }
    public override void addOnChange(Action a) { onchange += (i, j, k) => a(); }

}
