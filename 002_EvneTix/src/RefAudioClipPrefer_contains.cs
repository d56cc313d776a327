using UnityEngine;

/// <summary>
/// Text the name of the clip preferred for an AudioClip field contains. Inspector data only.
/// </summary>
public class RefAudioClipPrefer_contains : PropertyAttribute
{
	public string contains;

	public RefAudioClipPrefer_contains(string contains)
	{
		this.contains = contains;
	}
}
