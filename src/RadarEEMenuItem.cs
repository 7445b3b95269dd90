using UnityEngine;

/// <summary>
/// The Executive Edition's radar entry.
/// </summary>
public class RadarEEMenuItem : MonoBehaviour {
}
