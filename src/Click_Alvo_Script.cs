using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An AIS or radar-target icon that follows its ship.
/// </summary>
public class Click_Alvo_Script : MonoBehaviour
{
    public GameObject navio_relacionado;
    public DateTime tempo_ultimo_hit;
    public Vector3 pos_atual;
    public Text nome_txt;
    public bool alvo_valido = true;

    void Update()
    {
        pos_atual = navio_relacionado.transform.position;
        transform.position = pos_atual;
    }
}
