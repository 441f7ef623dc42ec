using UnityEngine;

/// <summary>
/// Empty behaviour; TileManager only keeps a reference to it.
/// </summary>
public class ReplayStartCounter : MonoBehaviour
{
}
