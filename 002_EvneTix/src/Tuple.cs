using System.Collections.Generic;

/// <summary>
/// A pair of values, equal by value, so it serves as a dictionary key.
/// </summary>
public class Tuple<T1, T2>
{
	public T1 f1;
	public T2 f2;

	public Tuple(T1 f1, T2 f2)
	{
		this.f1 = f1;
		this.f2 = f2;
	}

	public override bool Equals(object obj)
	{
		var o = obj as Tuple<T1, T2>;
		return o != null && EqualityComparer<T1>.Default.Equals(f1, o.f1) && EqualityComparer<T2>.Default.Equals(f2, o.f2);
	}

	public override int GetHashCode()
	{
		return System.HashCode.Combine(f1, f2);
	}
}

/// <summary>
/// Three values, equal by value, so it serves as a dictionary key.
/// </summary>
public class Tuple<T1, T2, T3>
{
	public T1 f1;
	public T2 f2;
	public T3 f3;

	public Tuple(T1 f1, T2 f2, T3 f3)
	{
		this.f1 = f1;
		this.f2 = f2;
		this.f3 = f3;
	}

	public override bool Equals(object obj)
	{
		var o = obj as Tuple<T1, T2, T3>;
		return o != null && EqualityComparer<T1>.Default.Equals(f1, o.f1) && EqualityComparer<T2>.Default.Equals(f2, o.f2)
			&& EqualityComparer<T3>.Default.Equals(f3, o.f3);
	}

	public override int GetHashCode()
	{
		return System.HashCode.Combine(f1, f2, f3);
	}
}
