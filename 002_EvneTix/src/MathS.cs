using UnityEngine;

/// <summary>
/// Interpolations that go on past 0 and 1, so a curve overshooting its range carries the value past its ends.
/// </summary>
public static class MathS
{
	public static float LerpUnclamped(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	public static Vector3 Vector3LerpUnclamped(Vector3 from, Vector3 to, float t)
	{
		return new Vector3(LerpUnclamped(from.x, to.x, t), LerpUnclamped(from.y, to.y, t), LerpUnclamped(from.z, to.z, t));
	}
}
