using UnityEngine;

/// <summary>
/// Marks a string field holding an achievement identifier of PluginScript.listAchievements. Inspector data only.
/// </summary>
public class achievment : PropertyAttribute
{
}
