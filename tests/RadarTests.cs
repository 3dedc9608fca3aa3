using UnityEngine;
using Xunit;

// The stand-in's world (objects, time, tags) is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RadarTests
{
    const float Quadro = 1f / 60f;
    // One antenna turn at 24 RPM is 2.5 s.
    const int Volta = 151;

    public RadarTests() { PlayerLoop.Clear(); }

    /// <summary>
    /// The example's scene, paused and calm, with only Navio_A left, 1000 m north of the own ship.
    /// </summary>
    static Cena CenaComUmNavio()
    {
        Cena cena = Cena.Montar();
        cena.ajuste.play = false;
        cena.radar.waves = 0f;
        cena.navios[1].gameObject.SetActive(false);
        cena.navios[2].gameObject.SetActive(false);
        cena.sart.gameObject.SetActive(false);
        cena.navios[0].transform.position = new Vector3(0f, 0f, 1000f);
        return cena;
    }

    static void Rodar(int quadros)
    {
        for (int i = 0; i < quadros; i++) PlayerLoop.Frame(Quadro);
    }

    [Fact]
    public void UmaVoltaPintaOEcoOndeRumoEDistanciaOPoem_EStandByNaoPintaNada()
    {
        Cena cena = CenaComUmNavio();
        Rodar(Volta);

        // The hull's near face lies 940 m north: 512 px + 0 east, 384 px + 940 m at 512 px per range.
        float alcance = cena.radar.range_list[cena.radar.range_atual];
        int x = 512, y = 384 + (int)(940f * 512f / alcance);
        Color32[] imagem = cena.radar.imagem_radar;
        Assert.True(imagem[x + y * 1024].a > 0);
        for (int i = 0; i < imagem.Length; i++)
        {
            if (imagem[i].a > 0) Assert.InRange(Distancia(i % 1024, i / 1024, x, y), 0f, 8f);
        }

        cena.radar.stand_by = true;
        System.Array.Clear(imagem);
        float rumo = cena.varredura.GetCurrentBearing();
        Rodar(Volta);
        Assert.Equal(rumo, cena.varredura.GetCurrentBearing());
        Assert.All(imagem, p => Assert.Equal(0, p.a));
    }

    static float Distancia(int x1, int y1, int x2, int y2)
    {
        return Mathf.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
    }
}
