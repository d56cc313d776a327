using UnityEngine;

/// <summary>
/// Marks a string field holding a leaderboard identifier of PluginScript.listLeaderboards. Inspector data only.
/// </summary>
public class leaderboard : PropertyAttribute
{
}
