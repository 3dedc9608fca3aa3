using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using UnityEngine;
using Xunit;

public class ComunicacaoTests : Mundo
{
    [DllImport("libc", SetLastError = true)]
    static extern int openpty(out int mestre, out int escravo, byte[] nome, IntPtr termios, IntPtr janela);

    // xunit runs each test on a pool thread, which sleeps between frames; Unity's main thread is not
    // one. The server's socket callbacks need pool threads of their own to run on time.
    static ComunicacaoTests() { ThreadPool.SetMinThreads(8, 8); }

    [Fact]
    public void QuadroDaSerialChegaALeituraSeparadoESemSTXNem1C()
    {
        byte[] nome = new byte[128];
        Assert.Equal(0, openpty(out int mestre, out int escravo, nome, IntPtr.Zero, IntPtr.Zero));
        using FileStream ponta_mestre = new FileStream(new SafeFileHandle((IntPtr)mestre, true), FileAccess.Write, 1);
        using SafeFileHandle ponta_escrava = new SafeFileHandle((IntPtr)escravo, true);

        Cena cena = Cena.Montar();
        cena.radar.usarVarreduraV2 = false;
        Serial_Thread serial = cena.manager.AddComponent<Serial_Thread>();
        serial.porta = Encoding.ASCII.GetString(nome, 0, Array.IndexOf(nome, (byte)0));
        Rodar(1);
        Assert.True(serial.sp.IsOpen);

        ponta_mestre.Write(Encoding.ASCII.GetBytes("\u0002A50123\u001C51456\u0003"));
        Assert.True(RodarAte(() => serial.leitura != null));
        Assert.Equal("A50123;A51456", serial.leitura);
        // The bare tag's digits inside the other value stay as they are.
        ponta_mestre.Write(Encoding.ASCII.GetBytes("\u0002A505123\u001C51456\u0003"));
        Assert.True(RodarAte(() => serial.leitura != "A50123;A51456"));
        Assert.Equal("A505123;A51456", serial.leitura);

        // Play mode stops: the port closes and the reading thread ends.
        PlayerLoop.Clear();
        Assert.False(serial.sp.IsOpen);
        Assert.True(serial.serialThread.Join(5000));
    }

    [Fact]
    public void ServidorRecebeEnviaEFechaComParar()
    {
        Cena cena = CenaComServidor(out int porta);
        using TcpClient cliente = new TcpClient("127.0.0.1", porta) { NoDelay = true };
        NetworkStream rede = cliente.GetStream();
        rede.ReadTimeout = 5000;
        Assert.True(RodarAte(() => cena.servidor.m_Client.Count > 0));

        rede.Write(Encoding.ASCII.GetBytes("rumo 090"));
        Assert.True(RodarAte(() => cena.servidor.ultima_msg == "rumo 090"));

        // Two lines 100 ms apart with no frame between them, while "rumo 090" is unread: each waits its turn.
        rede.Write(Encoding.ASCII.GetBytes("rumo 180"));
        Thread.Sleep(100);
        rede.Write(Encoding.ASCII.GetBytes("rumo 270"));
        Thread.Sleep(100);
        Rodar(30);
        Assert.Equal("rumo 090", cena.servidor.ultima_msg);
        Assert.True(Chega(cena.servidor, "rumo 180"));
        Assert.True(Chega(cena.servidor, "rumo 270"));

        cena.servidor.nova_msg = "alvo 1";
        Rodar(1);
        Assert.Equal("alvo 1", Receber(rede, "alvo 1".Length));
        cena.servidor.msgs_a_enviar.Add("alvo 2");
        Assert.True(RodarAte(() => cena.servidor.msgs_a_enviar.Count == 0));
        Assert.Equal("alvo 2", Receber(rede, "alvo 2".Length));

        cena.servidor.fechar_servidor();
        Assert.Equal("Parar", Receber(rede, "Parar".Length));
        Assert.Equal(0, rede.Read(new byte[1], 0, 1));
    }

    [Fact]
    public void ServidorComDoisClientesRecebeEnviaATodosEOsQuadrosSeguemAposFecharEReabrir()
    {
        Cena cena = CenaComServidor(out int porta);
        using TcpClient cliente1 = new TcpClient("127.0.0.1", porta);
        Assert.True(RodarAte(() => cena.servidor.m_Client.Count == 1));
        // The listening starts with client 1's stream alone.
        Rodar(2);
        using TcpClient cliente2 = new TcpClient("127.0.0.1", porta);
        Assert.True(RodarAte(() => cena.servidor.m_Client.Count == 2));

        cliente1.GetStream().Write(Encoding.ASCII.GetBytes("rumo 180"));
        Assert.True(Chega(cena.servidor, "rumo 180"));
        // Client 2 came after the listening started, and the server has sent nothing since.
        cliente2.GetStream().Write(Encoding.ASCII.GetBytes("rumo 200"));
        Assert.True(Chega(cena.servidor, "rumo 200"));

        cena.servidor.nova_msg = "alvo 3";
        Rodar(1);
        foreach (TcpClient cliente in new[] { cliente1, cliente2 })
        {
            cliente.GetStream().ReadTimeout = 5000;
            Assert.Equal("alvo 3", Receber(cliente.GetStream(), "alvo 3".Length));
        }

        // Reads pending on both streams when the server closes.
        Rodar(30);
        cena.servidor.fechar_servidor();
        Thread quadros = new Thread(() => Rodar(60)) { IsBackground = true };
        quadros.Start();
        Assert.True(quadros.Join(5000));

        // Started again, the server listens to a new client.
        cena.servidor.start_server();
        using TcpClient cliente3 = new TcpClient("127.0.0.1", porta);
        Assert.True(RodarAte(() => cena.servidor.m_Client.Count == 1));
        cliente3.GetStream().Write(Encoding.ASCII.GetBytes("rumo 270"));
        Assert.True(Chega(cena.servidor, "rumo 270"));
    }

    /// <summary>
    /// The example's scene with its server started on a free port.
    /// </summary>
    static Cena CenaComServidor(out int porta)
    {
        TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
        livre.Start();
        porta = ((IPEndPoint)livre.LocalEndpoint).Port;
        livre.Stop();

        Cena cena = Cena.Montar();
        cena.radar.usarVarreduraV2 = false;
        cena.servidor.mudar_porta(porta.ToString());
        cena.servidor.start_server();
        return cena;
    }

    /// <summary>
    /// Frames until ultima_msg takes the message, each message read and emptied as the example does.
    /// </summary>
    static bool Chega(Server servidor, string mensagem)
    {
        bool chegou = false;
        return RodarAte(() =>
        {
            chegou |= servidor.ultima_msg == mensagem;
            servidor.ultima_msg = "";
            return chegou;
        });
    }

    static string Receber(NetworkStream rede, int tamanho)
    {
        byte[] dados = new byte[tamanho];
        rede.ReadExactly(dados, 0, tamanho);
        return Encoding.ASCII.GetString(dados);
    }
}
