using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The radar's controls and picture, on the object tagged "Manager". Each frame it scales the camera
/// to the current range and has PolarRadarSweep paint the swept arc into the picture.
/// </summary>
public class Raycast_Radar_Script : MonoBehaviour
{
    public Camera main_camera;
    public GameObject canvas_1;
    public GameObject navio;

    public bool usarVarreduraV2 = true;
    public bool stand_by;

    public float waves;
    public float erro_prob = 1f;
    public int chuva_selecionada;
    public float cluter_rain_float;

    public float offset_img_x;
    public float offset_img_y;

    /// <summary>
    /// Radar ranges in metres; range_atual is the one shown.
    /// </summary>
    public List<float> range_list = new List<float>();
    public int range_atual;

    public int cor_atual_radar;
    public int headUp;
    public Toggle modo_simulacao;

    /// <summary>
    /// The radar picture, row 0 at the bottom: the 4:3 of the canvas that ExecuteSweep maps onto.
    /// </summary>
    public int largura_img = 1024;
    public int altura_img = 768;
    public Color32[] imagem_radar = new Color32[1024 * 768];
    public Color32 cor_eco = new Color32(255, 200, 0, 255);

    void Update()
    {
        // The current range spans half the picture's width, the scale that PaintEchoBlob assumes.
        main_camera.orthographicSize = range_list[range_atual] / main_camera.aspect;

        if (usarVarreduraV2)
        {
            GetComponent<PolarRadarSweep>().ExecuteSweep(imagem_radar, largura_img, altura_img, cor_eco);
        }
    }

    /// <summary>
    /// A Racon or SART answers the radar: the lines of the SART hit are shown.
    /// </summary>
    public void ProcessarRaconSart(RaycastHit hit, Vector3 pos_eco)
    {
        SART_Script sart = hit.collider.GetComponent<SART_Script>();
        if (sart)
        {
            for (int i = 0; i < sart.linhas.Length; i++)
            {
                sart.linhas[i].gameObject.SetActive(true);
            }
        }
    }
}
