using UnityEngine;

/// <summary>
/// Marks a string field whose value is an identifier, read without surrounding spaces. Inspector data only.
/// </summary>
public class trim : PropertyAttribute
{
}
