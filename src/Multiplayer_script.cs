using UnityEngine;

/// <summary>
/// Whether the simulation is shared, and whether this station is the one that serves it.
/// </summary>
public class Multiplayer_script : MonoBehaviour
{
    public bool multiplayer_on;
    public bool servidor;
}
