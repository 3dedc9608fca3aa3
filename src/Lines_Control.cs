using UnityEngine;

/// <summary>
/// The line object cloned for each speed vector, and the vector width for each range index.
/// </summary>
public class Lines_Control : MonoBehaviour
{
    public GameObject linha_proa;
    public float[] tabela_aneis_tamanho;
}
