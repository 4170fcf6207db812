using UnityEngine;

/// <summary>
/// Empty MonoBehaviour with no fields, messages or methods.
/// </summary>
public class lorvozaDashboardCallback : MonoBehaviour {
}
