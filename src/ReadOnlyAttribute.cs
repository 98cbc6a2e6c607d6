using UnityEngine;

/// <summary>
/// Marker attribute; it has an effect only if a matching property drawer exists.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute { }
