using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The simulated area: its NPC ships and where the scene's origin lies on the chart.
/// </summary>
public class Geolocalidade_Script : MonoBehaviour
{
    public List<GameObject> navios_npc = new List<GameObject>();

    /// <summary>
    /// The scene point (x_origem, z_origem) lies at lat_base, long_base (decimal degrees).
    /// </summary>
    public float x_origem;
    public float z_origem;
    public float lat_base;
    public float long_base;

    public Dropdown seletor_localidade;
}
