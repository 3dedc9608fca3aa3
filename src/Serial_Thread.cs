using UnityEngine;
using System.Threading;
using System.IO.Ports;
using System;
using System.Text;
using System.Linq;

/// <summary>
/// Opens the port in Start and reads frames on a separate thread that fills leitura.
/// </summary>
public class Serial_Thread : MonoBehaviour
{
    public SerialPort sp = null;
    public int bytes = 0;
    public int buffer = 0;
    public String porta = "COM5";
    public int taxa = 19200;
    public Thread serialThread;

    public string leitura;



    // Use this for initialization
    void Start()
    {
        sp = new SerialPort(porta, taxa);

        connect();
       
    }

    void Update()
    {
    }

    void connect()
    {
        UnityEngine.Debug.Log("Connection started");

        try
        {
            sp.Open();
            // Set after Open. It applies to the ReadTo call in readSerial.
            sp.ReadTimeout = 1000;
            sp.Handshake = Handshake.None;

            serialThread = new Thread(readSerial);

            serialThread.Start();

            UnityEngine.Debug.Log("Port Opened!");
        }
        catch (SystemException SE)
        {
            // If opening fails, no read thread is started and leitura stays null.
            UnityEngine.Debug.Log("Error opening = " + SE.Message);
        }
    }


    /// <summary>
    /// Never returns. When no bytes are waiting, the loop goes straight back to the check.
    /// </summary>
    void readSerial()
    {
        while (true)
        {
            try
            {
                if (sp != null)
                {
                    if (sp.IsOpen)
                    {
                        if (sp.BytesToRead > 0)
                        {
                            Byte[] vetor_de_bytes1 = { 0x03 };
                            Byte[] vetor_de_bytes2 = { 0x1C };
                            Byte[] vetor_de_bytes3 = { 0x02 }; //STX

                            string quebra = Encoding.ASCII.GetString(vetor_de_bytes1);    
                            string retorno_de_carro = Encoding.ASCII.GetString(vetor_de_bytes2);
                            string Stx = Encoding.ASCII.GetString(vetor_de_bytes3);
                            // Reads up to the 0x03 terminator, which is consumed and not returned.
                            // If it takes longer than 1000 ms, a TimeoutException is logged below.
                            leitura=sp.ReadTo(quebra);

                            // Round trip through ASCII: any char above 0x7F becomes '?'.
                            var ByteStream = Encoding.ASCII.GetBytes(leitura);
                            leitura=Encoding.ASCII.GetString(ByteStream);

                            // If only one of the two tags carries its "A", every bare number is
                            // replaced with ";A"+number so both fields are separated by ';'.
                            if (leitura.Contains("A50")&& leitura.Contains("51")&& !leitura.Contains("A51"))
                            {
                                leitura = leitura.Replace("51", ";A51");

                            }
                            if (leitura.Contains("A51") && leitura.Contains("50") && !leitura.Contains("A50"))
                            {
                                leitura = leitura.Replace("50", ";A50");
                            }
                            // The 0x1C and STX bytes are removed only after the tag checks.
                            leitura = leitura.Replace(retorno_de_carro, "");
                            leitura = leitura.Replace(Stx, "");

                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.Log(ex.Message);
            }
        }
    }
    


}
