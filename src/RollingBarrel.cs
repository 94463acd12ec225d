using UnityEngine;

/// <summary>
/// Marks a barrel that its Car component rolls across the strip.
/// </summary>
public class RollingBarrel : MonoBehaviour {
}
