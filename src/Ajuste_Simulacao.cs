using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The simulation's settings: running or paused, the current, and the routes that ships follow.
/// </summary>
public class Ajuste_Simulacao : MonoBehaviour
{
    public bool play;

    /// <summary>
    /// Current speed in knots and the direction it sets towards, in degrees.
    /// </summary>
    public float current_spd;
    public float current_dir;

    public List<List<Vector3>> rota_list = new List<List<Vector3>>();
}
