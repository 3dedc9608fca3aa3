using System;
using System.Threading;
using UnityEngine;
using Xunit;

// The stand-in's world (objects, time, tags) is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, builds the example's scene and plays frames.
/// </summary>
public abstract class Mundo
{
    protected const float Quadro = 1f / 60f;
    // One antenna turn at 24 RPM is 2.5 s.
    protected const int Volta = 151;

    protected Mundo() { PlayerLoop.Clear(); }

    protected static void Rodar(int quadros)
    {
        for (int i = 0; i < quadros; i++) PlayerLoop.Frame(Quadro);
    }

    /// <summary>
    /// Frames 5 ms apart until the condition holds, for at most 5 s.
    /// </summary>
    protected static bool RodarAte(Func<bool> condicao)
    {
        for (int i = 0; i < 1000 && !condicao(); i++)
        {
            PlayerLoop.Frame(Quadro);
            Thread.Sleep(5);
        }
        return condicao();
    }

    /// <summary>
    /// The scene paused and calm, with no ship but the own one and no SART.
    /// </summary>
    protected static Cena CenaVazia()
    {
        Cena cena = Cena.Montar();
        cena.ajuste.play = false;
        cena.radar.waves = 0f;
        foreach (Ship_Script navio in cena.navios) navio.gameObject.SetActive(false);
        cena.sart.gameObject.SetActive(false);
        return cena;
    }

    /// <summary>
    /// The empty scene with Navio_A back, 1000 m north of the own ship.
    /// </summary>
    protected static Cena CenaComUmNavio()
    {
        Cena cena = CenaVazia();
        cena.navios[0].gameObject.SetActive(true);
        cena.navios[0].transform.position = new Vector3(0f, 0f, 1000f);
        return cena;
    }

    protected static int Pintados(Color32[] imagem)
    {
        return Array.FindAll(imagem, p => p.a > 0).Length;
    }

    protected static float Distancia(int indice, int x, int y)
    {
        int dx = indice % 1024 - x, dy = indice / 1024 - y;
        return Mathf.Sqrt(dx * dx + dy * dy);
    }
}
