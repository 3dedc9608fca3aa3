using UnityEngine;
using System.Threading;
using System.IO.Ports;
using System;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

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

    // When the object goes or play mode stops, the port closes and the reading thread ends with it.
    void OnDestroy()
    {
        if (sp != null)
        {
            sp.Close();
        }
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
    /// Returns once the port is closed. When no bytes are waiting, the loop goes straight back to the check.
    /// </summary>
    void readSerial()
    {
        while (sp.IsOpen)
        {
            try
            {
                if (sp != null)
                {
                    if (sp.IsOpen)
                    {
                        if (sp.BytesToRead > 0)
                        {
                            Byte[] vetor_quebra = { 0x03 };
                            Byte[] vetor_separador = { 0x1C };
                            Byte[] vetor_stx = { 0x02 }; //STX

                            string quebra = Encoding.ASCII.GetString(vetor_quebra);    
                            string separador = Encoding.ASCII.GetString(vetor_separador);
                            string Stx = Encoding.ASCII.GetString(vetor_stx);
                            // Reads up to the 0x03 terminator, which is consumed and not returned.
                            // If it takes longer than 1000 ms, a TimeoutException is logged below.
                            string quadro=sp.ReadTo(quebra);

                            // Round trip through ASCII: any char above 0x7F becomes '?'.
                            var bytes_ascii = Encoding.ASCII.GetBytes(quadro);
                            quadro=Encoding.ASCII.GetString(bytes_ascii);

                            // If only one of the two tags carries its "A", the bare tag, at the start
                            // of the frame or after STX or 0x1C, becomes ";A"+tag so both fields are
                            // separated by ';'. The same digits inside a value stay.
                            if (quadro.Contains("A50")&& quadro.Contains("51")&& !quadro.Contains("A51"))
                            {
                                quadro = Regex.Replace(quadro, "(?<=^|[\u0002\u001C])51", ";A51");

                            }
                            if (quadro.Contains("A51") && quadro.Contains("50") && !quadro.Contains("A50"))
                            {
                                quadro = Regex.Replace(quadro, "(?<=^|[\u0002\u001C])50", ";A50");
                            }
                            // The 0x1C and STX bytes are removed only after the tag checks.
                            quadro = quadro.Replace(separador, "");
                            quadro = quadro.Replace(Stx, "");
                            // leitura takes the frame only once it is whole.
                            leitura = quadro;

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
