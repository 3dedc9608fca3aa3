using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in's world (objects, time, tags) is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RadarTests
{
    const float Quadro = 1f / 60f;

    public RadarTests() { PlayerLoop.Clear(); }

    [Fact]
    public void UmaVoltaPintaOEcoOndeRumoEDistanciaOPoem_EStandByNaoPintaNada()
    {
        GameObject manager = new GameObject("Manager") { tag = "Manager" };
        Raycast_Radar_Script radar = manager.AddComponent<Raycast_Radar_Script>();
        PolarRadarSweep varredura = manager.AddComponent<PolarRadarSweep>();
        manager.AddComponent<Geolocalidade_Script>();
        manager.AddComponent<AIS_Script>();
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1600f, 1200f);
        GameObject proprio = new GameObject("OnwShip") { layer = 8 };
        GameObject camera = new GameObject("Camera");
        camera.transform.SetParent(proprio.transform);
        camera.transform.localPosition = new Vector3(0f, 500f, 0f);
        camera.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        GameObject alvo = new GameObject("Navio");
        alvo.transform.position = new Vector3(0f, 0f, 1000f);
        alvo.AddComponent<BoxCollider>().size = new Vector3(20f, 30f, 100f);
        radar.main_camera = camera.AddComponent<Camera>();
        radar.canvas_1 = canvas;
        radar.navio = proprio;
        radar.range_list = new List<float> { 1852f };

        for (int i = 0; i < 151; i++) PlayerLoop.Frame(Quadro);

        // The box's near face lies 950 m north: 512 px + 0 east, 384 px + 950 m at 512 px per range.
        int x = 512, y = 384 + (int)(950f * 512f / 1852f);
        Assert.True(radar.imagem_radar[x + y * 1024].a > 0);
        for (int i = 0; i < radar.imagem_radar.Length; i++)
        {
            if (radar.imagem_radar[i].a > 0) Assert.InRange(Distancia(i % 1024, i / 1024, x, y), 0f, 12f);
        }

        radar.stand_by = true;
        System.Array.Clear(radar.imagem_radar);
        float rumo = varredura.GetCurrentBearing();
        for (int i = 0; i < 151; i++) PlayerLoop.Frame(Quadro);
        Assert.Equal(rumo, varredura.GetCurrentBearing());
        Assert.All(radar.imagem_radar, p => Assert.Equal(0, p.a));
    }

    static float Distancia(int x1, int y1, int x2, int y2)
    {
        return Mathf.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
    }
}
