/*
 * Runs the radar scene for a given number of seconds at 60 frames per second, paced to the wall
 * clock, and relays text between the TCP server, the console and an optional serial port. Each
 * frame, PlayerLoop.Frame runs the behaviours first. Main then prints and clears the server's last
 * received message, moves one typed line into nova_msg, and prints any changed serial reading.
 * After the loop it closes the server, saves the radar picture, and prints the ships, their
 * vectors and the SART lines that are on. Last, it clears the world so that every behaviour's
 * OnDestroy runs.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the scene, runs its frames in real time for the seconds given (default
/// 10), serves TCP clients and, given a serial port, reads it. Then writes the radar picture to
/// radar.ppm and prints the ships, their vectors and the SART lines.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame's length in seconds, used both as the simulation step and for pacing.
    /// </summary>
    const float Quadro = 1f / 60f;

    public static void Main(string[] args)
    {
        // The invariant culture makes "2.5" parse the same in any locale; a non-numeric argument
        // throws.
        float segundos = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
        Cena cena = Cena.Montar();

        Serial_Thread serial = null;
        if (args.Length > 1)
        {
            // The behaviour's Start runs on the first frame, after porta has been set here.
            serial = cena.manager.AddComponent<Serial_Thread>();
            serial.porta = args[1];
        }

        cena.servidor.start_server();
        Console.WriteLine("Servidor em " + cena.servidor.ipAdress + ":" + cena.servidor.port);
        ConcurrentQueue<string> digitadas = new ConcurrentQueue<string>();
        // A background thread, so that a ReadLine still blocked at the end does not keep the
        // process alive; the concurrent queue hands lines to the frame loop.
        new Thread(() => { string linha; while ((linha = Console.ReadLine()) != null) digitadas.Enqueue(linha); }) { IsBackground = true }.Start();

        string ultima_leitura = null;
        Stopwatch relogio = Stopwatch.StartNew();
        // Frames continue while their end time stays within segundos, so 10 s gives about 600
        // frames.
        for (int quadro = 1; quadro * Quadro <= segundos; quadro++)
        {
            PlayerLoop.Frame(Quadro);

            // An empty string means nothing unread; clearing it lets the next received message
            // take its place.
            if (cena.servidor.ultima_msg != "")
            {
                Console.WriteLine("Mensagem: " + cena.servidor.ultima_msg.TrimEnd('\r', '\n'));
                cena.servidor.ultima_msg = "";
            }
            // Only one typed line per frame, and only once nova_msg is empty, so a pending line is
            // never overwritten.
            if (cena.servidor.nova_msg == "" && digitadas.TryDequeue(out string digitada))
            {
                cena.servidor.nova_msg = digitada;
            }
            if (serial != null && serial.leitura != ultima_leitura)
            {
                ultima_leitura = serial.leitura;
                Console.WriteLine("Serial: " + ultima_leitura);
            }

            // The frame's target end time minus the time elapsed: frame 3 targets 50 ms, so at 40
            // ms elapsed it sleeps 10. When behind, there is no sleep, and frames catch up.
            int espera = (int)(quadro * Quadro * 1000f - relogio.ElapsedMilliseconds);
            if (espera > 0) Thread.Sleep(espera);
        }

        cena.servidor.fechar_servidor();
        GravarImagem(cena.radar, "radar.ppm");
        Console.WriteLine("Imagem do radar em radar.ppm");

        // Puts the own ship first in the printout; this changes cena.navios itself.
        cena.navios.Insert(0, cena.proprio);
        foreach (Ship_Script navio in cena.navios)
        {
            Console.WriteLine(navio.name + ": " + navio.lat_long_graus_txt + " (" + navio.lat_txt + ", " + navio.long_txt + ")"
                + " cog " + navio.cog.ToString("0.0", CultureInfo.InvariantCulture) + " sog " + navio.sog.ToString("0.0", CultureInfo.InvariantCulture));
            Console.WriteLine("  vetor AIS " + Vetor(navio.vel_line_ais) + ", vetor alvo " + Vetor(navio.vel_line_target));
        }
        string ligadas = "";
        for (int i = 0; i < cena.sart.linhas.Length; i++)
        {
            if (cena.sart.linhas[i].gameObject.activeSelf) ligadas += " " + i;
        }
        Console.WriteLine("Linhas do SART ligadas:" + (ligadas == "" ? " nenhuma" : ligadas));

        // Play mode stops: Serial_Thread's OnDestroy closes the port, which ends its reading thread.
        PlayerLoop.Clear();
    }

    static string Vetor(LineRenderer linha)
    {
        // Positions 0 and 1 are local to the line's transform, so both are converted to world
        // space.
        return linha.transform.TransformPoint(linha.GetPosition(0)) + " -> " + linha.transform.TransformPoint(linha.GetPosition(1))
            + (linha.gameObject.activeSelf ? " mostrado" : " oculto");
    }

    /// <summary>
    /// The picture as a binary PPM, top row first: the echo colour scaled by alpha over black.
    /// </summary>
    static void GravarImagem(Raycast_Radar_Script radar, string caminho)
    {
        using (BinaryWriter saida = new BinaryWriter(File.Create(caminho)))
        {
            saida.Write(System.Text.Encoding.ASCII.GetBytes("P6\n" + radar.largura_img + " " + radar.altura_img + "\n255\n"));
            // Rows run from last to first because imagem_radar keeps row 0 at the bottom, while
            // PPM starts at the top.
            for (int y = radar.altura_img - 1; y >= 0; y--)
            {
                for (int x = 0; x < radar.largura_img; x++)
                {
                    Color32 p = radar.imagem_radar[x + y * radar.largura_img];
                    // Integer premultiplication by alpha: r=255 with a=128 gives 128, and a=0
                    // gives black.
                    saida.Write((byte)(p.r * p.a / 255));
                    saida.Write((byte)(p.g * p.a / 255));
                    saida.Write((byte)(p.b * p.a / 255));
                }
            }
        }
    }
}
