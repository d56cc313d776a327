/*
 * Persists indexed player preferences: arrays of ints, floats, bools, strings and dates with one,
 * two or three indices, plus string-keyed maps. Values are read and written through base-class
 * Get/Set helpers that take a crypt flag and a per-element key built by key_. Each setter stores
 * the value, calls Save, and then raises an onchange delegate; several also raise onwillchange
 * before the write. The two Packaged bool classes keep a dictionary that is loaded lazily from a
 * binary file named by filename, and fall back to the per-key store for entries missing from it.
 * The Map classes wrap an observable source and pass its value and every notification through a
 * function.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Three-index bool array whose entries live in an in-memory dictionary mirrored to one binary
/// file, rather than one preference key per element.
/// </summary>
[Serializable]
public class PlayerPreferenceArray3DBoolPackaged : PlayerPreferenceArrayPackedRoot, IPlayerPreferenceArray3DBool
{
	public bool defaultValue;
    /// <summary>
    /// Null means the file has not been loaded yet. It is filled from the file on the first get or
    /// set and is not reloaded after that. WriteFile serializes every entry it holds.
    /// </summary>
    Dictionary<Tuple<int, int, int>,bool> cached;
	/// <summary>
	/// Starts as an empty lambda so invoking it needs no null check, even when nothing has
	/// subscribed.
	/// </summary>
	private Action<int, int, int, bool> _onchange = (int index1, int index2, int index3, bool val) => { };
	public event Action<int, int, int, bool> onchange
	{
		add
		{
			// The lock serializes the read, combine and write of the delegate field across
			// concurrent add and remove calls.
			lock (this)
			{
				_onchange += value;
			}
		}
		remove
		{
			lock (this)
			{
				_onchange -= value;
			}
		}
	}

    /// <summary>
    /// Parses the file as a leading 0 marker byte followed by fixed 13-byte records, each three
    /// Int32 indices and one bool byte in the machine's byte order. A missing file, or a first byte
    /// other than 0, gives an empty map. A later record with the same key overwrites an earlier
    /// one.
    /// </summary>
    Dictionary<Tuple<int, int, int>, bool> ReadFile()
    {
        byte[]file = File.Exists(filename) ? File.ReadAllBytes(filename) : null;

        if (file != null && file[0] == 0)
        {
            var dict = new Dictionary<Tuple<int, int, int>, bool>();

            // Example: a 27-byte file holds the marker plus two records, one starting at offset 1
            // and one at offset 14.
            for (int i = 1; i < file.Length; i += 13)
            {
                var it1 = BitConverter.ToInt32(file, i);
                var it2 = BitConverter.ToInt32(file, i + 4);
                var it3 = BitConverter.ToInt32(file, i + 8);

                var it = new Tuple<int, int, int>(it1, it2, it3);
                var val = BitConverter.ToBoolean(file, i + 12);

                dict[it] = val;
            }

            return dict;
        }

        return new Dictionary<Tuple<int, int, int>, bool>();
    }

    /// <summary>
    /// Rewrites the whole file from cached, but only when dirty is set, and clears the flag before
    /// writing.
    /// </summary>
    protected override void WriteFile()
    {
        if (!dirty)
        {
            return;
        }

        PluginScript.Instance.onLateUpdate -= WriteFile;
        dirty = false;


        var file = new List<byte>();

        // Format marker that ReadFile checks before it parses any records.
        file.Add(0);

        foreach (var kv in cached)
        {
            file.AddRange(BitConverter.GetBytes(kv.Key.f1));
            file.AddRange(BitConverter.GetBytes(kv.Key.f2));
            file.AddRange(BitConverter.GetBytes(kv.Key.f3));
            file.AddRange(BitConverter.GetBytes(kv.Value));
        }

        File.WriteAllBytes(filename, file.ToArray());
    }

	bool get(int index1,int index2,int index3)
	{
        return get(new Tuple<int,int,int>(index1, index2, index3));
	}

    /// <summary>
    /// Returns the cached entry when the key is present. Otherwise it falls back to the per-key
    /// preference through GetBool, which yields defaultValue when that key is also absent.
    /// </summary>
    bool get(Tuple<int, int, int> index)
    {
        if (cached == null)
        {
            cached = ReadFile();
        }

        if (cached.ContainsKey(index))
        {
            return cached[index];
        }

        return GetBool(crypt, key_(index.f1, index.f2, index.f3), defaultValue);
    }

	public bool this [int index1, int index2, int index3] {
		get { return get(index1, index2, index3); }
		set {
			
            var it = new Tuple<int, int, int>(index1, index2, index3);

            // The cache must be loaded before the write because WriteFile saves the whole map.
            // Starting from a fresh map would drop every entry already in the file on the next
            // write.
            if(cached == null)
            {
                cached = ReadFile();
            }

			cached [it] = value;

			// Save runs after the map changes and before subscribers are notified.
			Save ();

			_onchange (index1, index2, index3, value);
		}
	}

    /// <summary>
    /// Wraps a parameterless callback so it runs on every change and ignores the indices and the
    /// value.
    /// </summary>
    public override void addOnChange(Action a)
    {
        _onchange += (i, j, k, l) => a();
    }
}

/// <summary>
/// Two-index version of the packaged bool array, using 9-byte records of two Int32 indices and one
/// bool byte after the marker.
/// </summary>
[Serializable]
public class PlayerPreferenceArray2DBoolPackaged : PlayerPreferenceArrayPackedRoot, IPlayerPreferenceArray2DBool {
	public bool defaultValue;
    Dictionary<Tuple<int, int>, bool> cached;
	private Action<int, int, bool> _onchange = (int index1, int index2, bool val) => { };
	public event Action<int, int, bool> onchange
	{
		add
		{
			lock (this)
			{
				_onchange += value;
			}
		}
		remove
		{
			lock (this)
			{
				_onchange -= value;
			}
		}
	}

    Dictionary<Tuple<int, int>, bool> ReadFile()
    {
        byte[]file = File.Exists(filename) ? File.ReadAllBytes(filename) : null;

        if (file != null && file[0] == 0)
        {
            var dict = new Dictionary<Tuple<int, int>, bool>();

            // Example: a 19-byte file holds the marker and two records, at offsets 1 and 10.
            for (int i = 1; i < file.Length; i += 9)
            {
                var it1 = BitConverter.ToInt32(file, i);
                var it2 = BitConverter.ToInt32(file, i + 4);

                var it = new Tuple<int, int>(it1, it2);
                var val = BitConverter.ToBoolean(file, i + 8);

                dict[it] = val;
            }

            return dict;
        }

        return new Dictionary<Tuple<int, int>, bool>();
    }

    protected override void WriteFile()
    {
        if (!dirty)
        {
            return;
        }

        PluginScript.Instance.onLateUpdate -= WriteFile;
        dirty = false;


        var file = new List<byte>();

        file.Add(0);

        foreach (var kv in cached)
        {
            file.AddRange(BitConverter.GetBytes(kv.Key.f1));
            file.AddRange(BitConverter.GetBytes(kv.Key.f2));
            file.AddRange(BitConverter.GetBytes(kv.Value));
        }

        File.WriteAllBytes(filename, file.ToArray());
    }

	bool get(int index1,int index2)
	{
        return get(new Tuple<int,int>(index1, index2));
	}

    bool get(Tuple<int, int> index)
    {
        if (cached == null)
        {
            cached = ReadFile();
        }

        if (cached.ContainsKey(index))
        {
            return cached[index];
        }

        return GetBool(crypt, key_(index.f1,index.f2), defaultValue);
    }

	public bool this [int index1, int index2] {
		get { return get(index1, index2); }
		set {
			
            var it = new Tuple<int, int>(index1,index2);

            if(cached == null)
            {
                cached = ReadFile();
            }

			cached [it] = value;

			Save ();

			_onchange (index1, index2, value);
		}
	}

    public override void addOnChange(Action a)
    {
        _onchange += (i, j, k) => a();
    }
}

/// <summary>
/// Int array in which each element has its own preference key, key_(index). An absent key reads as
/// defaultValue.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayInt : PlayerPreferenceArrayRoot, IPlayerPreferenceArrayInt {
	public int defaultValue;

	private Action<int, int> _onchange = (int index, int val) => { };
	private Action<int, int> _onwillchange = (int index1, int val) => { };

	public event Action<int, int> onchange {
		add {
			lock (this) {
				_onchange += value;
			}
		}
		remove {
			lock (this) {
				_onchange -= value;
			}
		}
	}

	public event Action<int, int> onwillchange {
		add {
			lock (this) {
				_onwillchange += value;
			}
		}
		remove {
			lock (this) {
				_onwillchange -= value;
			}
		}
	}

	public int this [int index] {
		get { return GetInt(crypt, key_(index), defaultValue); }
		set {
			// Fires before the store, so listeners reading the indexer still see the old value.
			_onwillchange (index, value);

			SetInt(crypt, key_(index), value);
			Save (crypt);
			// Fires after Save, so listeners reading the indexer see the new value.
			_onchange (index, value);
		}
	}

    public override void addOnChange(Action a)
    {
        _onchange += (i, j) => a();
    }
}


/// <summary>
/// Float array following the same pattern as the int array, using GetFloat and SetFloat with
/// defaultValue as the fallback.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayFloat : PlayerPreferenceArrayRoot {
	public int defaultValue;

	private Action<int, float> _onchange = (int index, float val) => { };
	private Action<int, float> _onwillchange = (int index1, float val) => { };

	public event Action<int, float> onchange {
		add {
			lock (this) {
				_onchange += value;
			}
		}
		remove {
			lock (this) {
				_onchange -= value;
			}
		}
	}

	public event Action<int, float> onwillchange {
		add {
			lock (this) {
				_onwillchange += value;
			}
		}
		remove {
			lock (this) {
				_onwillchange -= value;
			}
		}
	}

	public float this [int index] {
		get { return GetFloat(crypt, key_(index), defaultValue); }
		set {
			_onwillchange (index, value);

			SetFloat(crypt, key_(index), value);
			Save (crypt);
			_onchange (index, value);
		}
	}
    public override void addOnChange(Action a)
    {
        _onchange += (i, j) => a();
    }
}

/// <summary>
/// Two-index int array with one preference key per pair from key_(index1, index2), and the same
/// before and after notifications.
/// </summary>
[Serializable]
public class PlayerPreferenceArray2DInt : PlayerPreferenceArrayRoot, IPlayerPreferenceArray2DInt {
	public int defaultValue;

	private Action<int, int, int> _onchange = (int index1, int index2, int val) => { };
	private Action<int, int, int> _onwillchange = (int index1, int index2, int val) => { };

	public event Action<int, int, int> onchange {
		add {
			lock (this) {
				_onchange += value;
			}
		}
		remove {
			lock (this) {
				_onchange -= value;
			}
		}
	}

	public event Action<int, int, int> onwillchange {
		add {
			lock (this) {
				_onwillchange += value;
			}
		}
		remove {
			lock (this) {
				_onwillchange -= value;
			}
		}
	}

	public int this [int index1, int index2] {
		get { return GetInt(crypt, key_(index1, index2), defaultValue); }
		set {
			_onwillchange (index1, index2, value);

			SetInt(crypt, key_(index1, index2), value);
			Save (crypt);
			_onchange (index1, index2, value);
		}
	}
    public override void addOnChange(Action a)
    {
        _onchange += (i, j, k) => a();
    }
}

/// <summary>
/// Three-index int array that follows the same per-key pattern as the two-index version.
/// </summary>
[Serializable]
public class PlayerPreferenceArray3DInt : PlayerPreferenceArrayRoot, IPlayerPreferenceArray3DInt {
	public int defaultValue;

	private Action<int, int, int, int> _onchange = (int index1, int index2, int index3, int val) => { };
	private Action<int, int, int, int> _onwillchange = (int index1, int index2, int index3, int val) => { };

	public event Action<int, int, int, int> onchange {
		add {
			lock (this) {
				_onchange += value;
			}
		}
		remove {
			lock (this) {
				_onchange -= value;
			}
		}
	}

	public event Action<int, int, int, int> onwillchange {
		add {
			lock (this) {
				_onwillchange += value;
			}
		}
		remove {
			lock (this) {
				_onwillchange -= value;
			}
		}
	}

	public int this [int index1, int index2, int index3] {
		get { return GetInt(crypt, key_(index1, index2, index3), defaultValue); }
		set {
			_onwillchange (index1, index2, index3, value);

			SetInt(crypt, key_(index1, index2, index3), value);
			Save (crypt);
			_onchange (index1, index2, index3, value);
		}
	}
    public override void addOnChange(Action a)
    {
        _onchange += (i, j, k, l) => a();
    }
}

/// <summary>
/// Per-key three-index bool array: the setter stores 1 or 0 with SetInt, while the getter reads
/// through GetBool.
/// </summary>
[Serializable]
public class PlayerPreferenceArray3DBool : PlayerPreferenceArrayRoot, IPlayerPreferenceArray3DBool {
	public bool defaultValue;

	private Action<int, int, int, bool> _onchange = (int index1, int index2, int index3, bool val) => { };
	private Action<int, int, int, bool> _onwillchange = (int index1, int index2, int index3, bool val) => { };

	public event Action<int, int, int, bool> onchange {
		add {
			lock (this) {
				_onchange += value;
			}
		}
		remove {
			lock (this) {
				_onchange -= value;
			}
		}
	}

	public event Action<int, int, int, bool> onwillchange {
		add {
			lock (this) {
				_onwillchange += value;
			}
		}
		remove {
			lock (this) {
				_onwillchange -= value;
			}
		}
	}

	public bool this [int index1, int index2, int index3] {
		get { return GetBool(crypt, key_(index1, index2, index3), defaultValue); }
		set {
			_onwillchange (index1, index2, index3, value);

			SetInt(crypt, key_(index1, index2, index3), value ? 1 : 0);
			Save (crypt);
			_onchange (index1, index2, index3, value);
		}
	}
    public override void addOnChange(Action a)
    {
        _onchange += (i, j, k, l) => a();
    }
}

/// <summary>
/// String array that raises only the after-change notification; there is no onwillchange.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayString : PlayerPreferenceArrayRoot {
	public string defaultValue;

	private Action<int, string> _onchange = (int index, string val) => { };

	public event Action<int, string> onchange {
		add {
			lock (this) {
				_onchange += value;
			}
		}
		remove {
			lock (this) {
				_onchange -= value;
			}
		}
	}

	public string this [int index] {
		get { return GetString(crypt, key_(index), defaultValue); }
		set {
			SetString(crypt, key_(index), value);
			Save (crypt);
			_onchange (index, value);
		}
	}
    public override void addOnChange(Action a)
    {
        _onchange += (i, j) => a();
    }
}

[Serializable]
public class PlayerPreferenceArrayBool : PlayerPreferenceArrayRoot, IPlayerPreferenceArrayBool {
	public bool defaultValue;

	private Action<int, bool> _onchange = (int index, bool val) => { };

	public event Action<int, bool> onchange {
		add {
			lock (this) {
				_onchange += value;
			}
		}
		remove {
			lock (this) {
				_onchange -= value;
			}
		}
	}

	/// <summary>
	/// Only a stored 1 reads as true. The default is converted to 1 or 0 first, so an absent key
	/// yields defaultValue.
	/// </summary>
	public bool this [int index] {
		get { return GetInt(crypt, key_(index), defaultValue ? 1 : 0) == 1; }
		set {
			SetInt(crypt, key_(index), value ? 1 : 0);
			Save (crypt);
			_onchange (index, value);
		}
	}
    public override void addOnChange(Action a)
    {
        _onchange += (i, j) => a();
    }
}

[Serializable]
public class PlayerPreferenceArray2DBool : PlayerPreferenceArrayRoot, IPlayerPreferenceArray2DBool {
	public bool defaultValue;

	private Action<int, int, bool> _onchange = (int index1, int index2, bool val) => { };
	private Action<int, int, bool> _onwillchange = (int index1, int index2, bool val) => { };

	public event Action<int, int, bool> onchange {
		add {
			lock (this) {
				_onchange += value;
			}
		}
		remove {
			lock (this) {
				_onchange -= value;
			}
		}
	}

	public event Action<int, int, bool> onwillchange {
		add {
			lock (this) {
				_onwillchange += value;
			}
		}
		remove {
			lock (this) {
				_onwillchange -= value;
			}
		}
	}

	/// <summary>
	/// Same 1-or-0 encoding as the one-index bool array, keyed by both indices.
	/// </summary>
	public bool this [int index1, int index2] {
		get { return GetInt(crypt, key_(index1, index2), defaultValue ? 1 : 0) == 1; }
		set {
			_onwillchange (index1, index2, value);

			SetInt(crypt, key_(index1, index2), value ? 1 : 0);
			Save (crypt);
			_onchange (index1, index2, value);
		}
	}

    public override void addOnChange(Action a)
    {
        _onchange += (i, j, k) => a();
    }
}

/// <summary>
/// Stores each date as two int preferences, under key_(index) plus ".i1" and key_(index) plus
/// ".i2", converted through the SerDateTime fields i1, i2 and d.
/// </summary>
[Serializable]
public class PlayerPreferenceArrayDateTime : PlayerPreferenceArrayRoot, IPlayerPreferenceArrayDateTime {
    public SerDateTime defaultValue;

    private Action<int, DateTime> _onchange = (int i, DateTime v) => { };

    public event Action<int, DateTime> onchange
    {
        add
        {
            lock (this)
            {
                _onchange += value;
            }
        }
        remove
        {
            lock (this)
            {
                _onchange -= value;
            }
        }
    }
    public override void addOnChange(Action a)
    {
        _onchange += (i, v) => a();
    }

    public DateTime this [int index]
    {
        get
        {
            var sd = new SerDateTime();

            // Only the presence of the ".i1" key decides whether a stored date exists; without it
            // the date held in defaultValue is returned.
            if (HasKey(crypt, key_(index) + ".i1"))
            {
                sd.i1 = GetInt(crypt, key_(index) + ".i1", 0);
                sd.i2 = GetInt(crypt, key_(index) + ".i2", 0);
            }
            else
            {
                sd.d = defaultValue.d;
            }

            return sd.d;
        }
        set
        {
            var sd = new SerDateTime();

            // The two stored ints are taken from sd.i1 and sd.i2 after sd.d is assigned, and the
            // getter rebuilds the date by assigning them back.
            sd.d = value;

            SetInt(crypt, key_(index) + ".i1", sd.i1);
            SetInt(crypt, key_(index) + ".i2", sd.i2);
            Save (crypt);
            _onchange(index, sd.d);
        }
    }
}

/// <summary>
/// Builds element keys for string-indexed maps: with key "score" and index "easy" the stored key is
/// "score[easy]".
/// </summary>
public abstract class PlayerPreferenceStringMapRoot : PlayerPreferenceRoot{
    protected string key_(string index)
	{
		return key + "[" + index + "]";
	}
}

/// <summary>
/// Generic string-keyed map. Subclasses convert values to and from the stored string through ser
/// and unSer.
/// </summary>
[Serializable]
public abstract class PlayerPreferenceStringMap<T> : PlayerPreferenceStringMapRoot {
    /// <summary>
    /// Kept in raw stored form and passed through unSer when an index has no stored string, so it
    /// must be text the subclass's unSer accepts.
    /// </summary>
    public string defaultValue;

    private Action<string, T> _onchange = (string index, T val) => { };
    private Action<string, T> _onwillchange = (string index, T val) => { };

    public abstract string ser(T t);

    public abstract T unSer(string s);

    public event Action<string, T> onchange {
        add {
            lock (this) {
                _onchange += value;
            }
        }
        remove {
            lock (this) {
                _onchange -= value;
            }
        }
    }

    public event Action<string, T> onwillchange {
        add {
            lock (this) {
                _onwillchange += value;
            }
        }
        remove {
            lock (this) {
                _onwillchange -= value;
            }
        }
    }

    public T Get(string index) {
        return unSer(GetString(crypt, key_(index), defaultValue));
    }

    /// <summary>
    /// Raises onwillchange, stores ser(val), saves, then raises onchange, in the same order as the
    /// array classes.
    /// </summary>
    public void Set(string index,T val) {
        _onwillchange (index, val);

        SetString(crypt, key_(index), ser(val));
        Save (crypt);
        _onchange (index, val);
    }

    public override void addOnChange(Action a) {
        _onchange += (i, j) => a();
    }
}


[Serializable]
public class PlayerPreferenceStringMapOfInt : PlayerPreferenceStringMap<int> {

    public override string ser(int t)
    {
        return t.ToString();
    }

    /// <summary>
    /// int.Parse throws on any stored or default string that is not an integer.
    /// </summary>
    public override int unSer(string s)
    {
        return int.Parse(s);
    }

    public int this [string index] {
        get { return Get (index); }
        set { Set (index, value); }
    }
}

[Serializable]
public class PlayerPreferenceStringMapOfBool : PlayerPreferenceStringMap<bool> {
    /// <summary>
    /// True is stored as "t" and false as the empty string. When reading, any non-empty string
    /// counts as true.
    /// </summary>
    public override string ser(bool t)
    {
        return t ? "t" : String.Empty;
    }

    public override bool unSer(string s)
    {
        return s != String.Empty;
    }
    public bool this [string index] {
        get { return Get (index); }
        set { Set (index, value); }
    }
}

[Serializable]
public class PlayerPreferenceStringMapOfString : PlayerPreferenceStringMap<string> {

    public override string ser(string t)
    {
        return t;
    }

    public override string unSer(string s)
    {
        return s;
    }

    public string this [string index] {
        get { return Get (index); }
        set { Set (index, value); }
    }
}

[Serializable]
public class PlayerPreferenceStringMapOfDateTime : PlayerPreferenceStringMap<DateTime>{
    /// <summary>
    /// Stores DateTime.ToBinary as a decimal long, which keeps the Kind along with the ticks.
    /// </summary>
    public override string ser(DateTime t)
    {
        return t.ToBinary().ToString();
    }

    public override DateTime unSer(string s)
    {
        DateTime dt;
        // Only a FormatException, such as an empty or non-numeric string, falls back to the
        // current local time.
        try{
            dt = DateTime.FromBinary(long.Parse(s));
        }
        catch(FormatException)
        {
            dt = DateTime.Now;
        }
        return dt;
    }

    public DateTime this[string index]{
        get{ return Get(index);}
        set{ Set(index, value);}
    }
}
/// <summary>
/// Derived observable int that applies f both to the source's value in Get and to every value the
/// source reports before passing it to its own observers. Example: with f = x =&gt; x * 2, a source
/// change to 5 notifies observers with 10.
/// </summary>
public class MapPlayerPrefInt : IObservable<int>{
	Func<int, int> f;
	IObservable<int> observable;
	Action<int> _onChange = _ => { };
	public MapPlayerPrefInt( IObservable<int> observable, Func<int, int> f)
	{
		this.f = f;
		this.observable = observable;
		// The source subscription is made in the constructor, so notifications flow as soon as the
		// object exists and reach the empty default delegate until an observer is added.
		observable.addObserver(i => _onChange(f(i)));
	}
		
	public event Action<int> onChange
	{
		add
		{
			lock (this)
			{
				_onChange += value;
			}
		}
		remove
		{
			lock (this)
			{
				_onChange -= value;
			}
		}
	}

	/// <summary>
	/// Changes the same delegate as the onChange event.
	/// </summary>
	public void addObserver( Action<int> act){
		_onChange += act;
	}

	public int Get () {
		return f (observable.Get ());
	}

	public void removeObserver(Action<int> act){
		_onChange -= act;
	}

}

/// <summary>
/// Like MapPlayerPrefInt, but over a PlayerPreferenceTransaction: it combines the transaction's
/// current value and its spent count through f.
/// </summary>
public class MapPlayerPrefTransaction : IObservable<int>{
	Func<int, long, int> f;
	PlayerPreferenceTransaction observable;
	Action<int> _onChange = _ => { };
	public MapPlayerPrefTransaction( PlayerPreferenceTransaction observable, Func<int, long, int> f)
	{
		this.f = f;
		this.observable = observable;
		// Notified with both values on onchangeSpent. Get rebuilds the same pair from
		// observable.Get() and observable.spent.
		observable.onchangeSpent += (m, s) => _onChange(f(m, s));
	}

	/// <summary>
	/// Declared without an access modifier, so it is private; outside code subscribes through
	/// addObserver.
	/// </summary>
	event Action<int> onchange
	{
		add
		{
			lock (this)
			{
				_onChange += value;
			}
		}
		remove
		{
			lock (this)
			{
				_onChange -= value;
			}
		}
	}
		
	public void addObserver( Action<int> act){
		_onChange += act;
	}

	public int Get () {
		return f (observable.Get (), observable.spent);
	}

	public void removeObserver(Action<int> act){
		_onChange -= act;
	}
}
