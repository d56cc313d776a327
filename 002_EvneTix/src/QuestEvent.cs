using UnityEngine;

/// <summary>
/// Marks a string field holding a quest event identifier of PluginScript.listEvents. Inspector data only.
/// </summary>
public class QuestEvent : PropertyAttribute
{
}
