using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AIS icons and the object that holds the ships' speed vectors.
/// </summary>
public class AIS_Script : MonoBehaviour
{
    public List<GameObject> alvo_list = new List<GameObject>();
    public GameObject vel_ref;
    public bool vector_ais_on = true;
}
