using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

/// <summary>
/// Server class. To use it inherit this class
/// </summary>
public class Server : MonoBehaviour
{

    [Header("Network")]
    public string ipAdress = "127.0.0.1";
    public int port = 54010;
    public string ultima_msg="";
    public string nova_msg = "";
    public List<String> msgs_a_enviar = new List<string>();
    private List<String> msgs_recebidas = new List<string>();



    public float waitingMessagesFrequency = 0.1f;

    public bool server_on;

    private TcpListener m_Server;
    public List<TcpClient> m_Client= new List<TcpClient>();
    public List<NetworkStream> m_NetStream = new List<NetworkStream>();

    /// <summary>
    /// ListenClientMessages replaces this with a 491520-byte array.
    /// </summary>
    private byte[] m_Buffer = new byte[49152];       //Its length is the size of each read's buffer
    private string m_ReceivedMessage="";               //String that contains the message received
    private int m_BytesReceived = 0;                 //The message length
    // Each stream that is read and its own buffer, which its one pending read fills.
    private Dictionary<NetworkStream, byte[]> m_Leituras = new Dictionary<NetworkStream, byte[]>();
    // What the reads brought, in the order it came, until ListenClientMessages hands it on.
    private List<string> m_Recebidas = new List<string>();

    private IEnumerator m_ListenClientMsgsCoroutine; //Coroutine to listen the messages

    protected System.Action OnServerStarted;  /// Event that it is called when the server is started
    protected System.Action OnServerClosed;   /// Event that it is called when the server is closed
    protected System.Action OnClientConnected; /// Event that it is called when a client is connected



    private DateTime espera_envio;

    private void Start()
    {
        espera_envio= DateTime.Now;
    }

    public void start_server()
    {
        Debug.Log(ipAdress);
        StartServer();
    }

    /// Call this function to start a server
    protected virtual void StartServer()
    {
        // Throws if ipAdress is not a valid IP literal.
        IPAddress local_IP = System.Net.IPAddress.Parse(ipAdress);
        m_Server = new TcpListener(local_IP, port);
        m_Server.Start();

        ServerLog("Server Started", Color.green);
        m_Server.BeginAcceptTcpClient(new AsyncCallback(ClientConnected), null);

        server_on = true;

        OnServerStarted?.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
        // Starts once for the first client. SendMessageToClient nulls it on a write failure, so it
        // restarts on the next frame.
        if (m_Client.Count > 0 && m_ListenClientMsgsCoroutine == null)
        {
            m_ListenClientMsgsCoroutine = ListenClientMessages();
            StartCoroutine(m_ListenClientMsgsCoroutine);
        }

        // A new message is sent to all clients and also queued locally, so it later appears in
        // ultima_msg.
        if (nova_msg != "")
        {
            if (m_Client.Count > 0) { 
                SendMessageToClient(nova_msg); 
            }
            msgs_recebidas.Add(nova_msg);
            nova_msg = "";
        }

        // ultima_msg holds one message at a time. The next queued one moves in only after a reader
        // resets it to "".
        if (msgs_recebidas.Count > 0 && ultima_msg=="")
        {
            ultima_msg = msgs_recebidas[0];
            
            msgs_recebidas.Remove(msgs_recebidas[0]);
        }

        // Sends at most one queued message per 0.1 s. The message leaves the queue even when no
        // client is connected.
        if (msgs_a_enviar.Count > 0)
        {
            if (DateTime.Now.Subtract(espera_envio).TotalSeconds > 0.1)
            {

                if (m_Client.Count > 0)
                {
                    SendMessageToClient(msgs_a_enviar[0]);
                }
                msgs_a_enviar.Remove(msgs_a_enviar[0]);
                espera_envio = DateTime.Now ;
            }
        }
    }

    /// Clients connection function
    private void ClientConnected(IAsyncResult res)
    {
        // CloseServer ends the pending accept too: the listener is gone, or a new start_server has
        // replaced it, and no client is added. The listener is read once, as CloseServer may null it.
        TcpListener servidor = m_Server;
        if (servidor == null) return;
        // Runs on an accept callback, then re-arms the accept for the next client.
        try { lock (m_NetStream) m_Client.Add(servidor.EndAcceptTcpClient(res)); } catch (SocketException e) when (e.SocketErrorCode == SocketError.OperationAborted) { return; }

        OnClientConnected?.Invoke();

        servidor.BeginAcceptTcpClient(new AsyncCallback(ClientConnected), null);
    }

    /// To check all the time if the client send any message
    private IEnumerator ListenClientMessages()
    {
        m_BytesReceived = 0;
        m_Buffer = new byte[491520];

            // EndRead never returns a negative count, so this loop ends only when the coroutine is
            // stopped.
            do
        {
            // m_NetStream stays index-aligned with m_Client. Each pass appends the streams of the
            // clients accepted since the last one.
            lock (m_NetStream)
            for (int i = m_NetStream.Count; i < m_Client.Count; i++)
            {
                m_NetStream.Add(m_Client[i].GetStream());
            }

            for (int i = 0; i < m_NetStream.Count; i++)
            {
                // Each stream reads into its own buffer, one read at a time: the first read begins
                // here and MessageReceived begins the next. What it queues is handed on here.
                lock (m_NetStream)
                {
                if (!m_Leituras.ContainsKey(m_NetStream[i]))
                {
                    m_Leituras.Add(m_NetStream[i], new byte[m_Buffer.Length]);
                    m_NetStream[i].BeginRead(m_Leituras[m_NetStream[i]], 0, m_Buffer.Length, MessageReceived, m_NetStream[i]);
                }

                foreach (string recebida in m_Recebidas)
                {
                    OnMessageReceived(recebida);
                }
                m_Recebidas.Clear();
                }
                yield return new WaitForSeconds(waitingMessagesFrequency);
            }

        } while (m_BytesReceived >= 0 && m_NetStream != null);
    }

    /// Function when a message from client is received
    protected virtual void OnMessageReceived(string receivedMessage)
    {
        // Queued as Update queues nova_msg, so an unread ultima_msg is not overwritten.
        msgs_recebidas.Add(receivedMessage);
    }


    /// Send a message from the server to the client
    protected void SendMessageToClient(string sendMsg)
    {
        
        // Catches up on clients accepted since the last call before writing.
        lock (m_NetStream)
        for (int i=m_NetStream.Count; i < m_Client.Count; i++)
        {
            m_NetStream.Add(m_Client[i].GetStream());
        }
        

        if (m_NetStream.Count == 0)
        {
            ServerLog("Socket Error: Start at least one client first", Color.red);
            return;
        }

        // Non-ASCII characters are sent as '?'.
        byte[] bytesToSend = System.Text.Encoding.ASCII.GetBytes(sendMsg);
        // Tracks the stream being written so the failing client is closed. Clients after it miss
        // this message.
        int cliente=0;
        try
        {
            for (int i = 0; i < m_NetStream.Count; i++)
            {
                cliente = i;
                m_NetStream[i].Write(bytesToSend, 0, bytesToSend.Length);
            }
        }
        catch
        {
            // This also stops the listen coroutine. Nulling the field lets Update start it again.
            StopAllCoroutines();
            m_ListenClientMsgsCoroutine = null;
            Debug.Log("Fechou Cliente: "+cliente.ToString());
            CloseClientConnection(cliente);
        }

    }

    /// Call this function to received the message from the client. Writes a message to the sting m_ReceivedMessage
    private void MessageReceived(IAsyncResult result)
    {
        // CloseServer holds this lock while it closes and empties the lists, so a read that closing
        // ends runs either before the lists are emptied or finds them empty.
        lock (m_NetStream)
        {
        for (int i = 0; i < m_NetStream.Count; i++)
        {
            // The read is ended on the stream that began it.
            if (result.IsCompleted && m_Client[i].Connected && m_NetStream[i] == result.AsyncState)
            {
                // A read still pending when the server closes ends on a closed stream: nothing came.
                try { m_BytesReceived = m_NetStream[i].EndRead(result); } catch (Exception e) when (e is ObjectDisposedException || e is System.IO.IOException) { return; }
                m_ReceivedMessage = System.Text.Encoding.ASCII.GetString(m_Leituras[m_NetStream[i]], 0, m_BytesReceived);
                // A read that brings nothing means the client has gone: its stream reads no more.
                if (m_BytesReceived > 0)
                {
                    m_Recebidas.Add(m_ReceivedMessage);
                    m_NetStream[i].BeginRead(m_Leituras[m_NetStream[i]], 0, m_Buffer.Length, MessageReceived, m_NetStream[i]);
                }
            }
        }
        }
    }

    /// Sever closed function
    protected virtual void CloseServer()
    {
        ServerLog("Server Closed", Color.red);

        lock (m_NetStream)
        {
        for (int i = 0; i < m_Client.Count; i++)
        {
            m_NetStream[i].Close();
            m_Client[i].Close(); ;
        }
        m_Client.Clear();
        m_NetStream.Clear();
        m_Leituras.Clear();
        }
        // Stops the listen coroutine, which no longer yields once m_NetStream is empty.
        StopAllCoroutines();
        m_ListenClientMsgsCoroutine = null;

        if (m_Server != null)
        {
            m_Server.Stop();
            m_Server = null;
        }

        OnServerClosed?.Invoke();
    }

    /// Close all the connections from a client to the server
    protected virtual void CloseClientConnection(int cliente)
    {
        ServerLog("Close Connection with Client", Color.red);

        // Under the lock that MessageReceived holds, which begins the stream's next read.
        lock (m_NetStream)
        {
        if (m_NetStream[cliente] != null)
        {
            m_NetStream[cliente].Close();
        }
        if (m_Client[cliente] != null)
        {
            m_Client[cliente].Close();
        }

        // Both entries are removed at the same index to keep the lists aligned.
        m_Leituras.Remove(m_NetStream[cliente]);
        m_Client.Remove(m_Client[cliente]);
        m_NetStream.Remove(m_NetStream[cliente]);
        }

    }

    /// Log function to track the server connections
    protected virtual void ServerLog(string msg, Color color)
    {
        Debug.Log("<b>Server:</b> " + msg);
    }

    protected virtual void ServerLog(string msg)
    {
        Debug.Log("<b>Server:</b> " + msg);
    }


    public void mudar_ip(string ip_str)
    {
        ipAdress=ip_str;
    }

    public void mudar_porta(string porta_str)
    {
        // int.Parse throws a FormatException on non-numeric text.
        port = int.Parse(porta_str);
    }

    public void fechar_servidor()
    {
        // "Parar" goes out before the sockets close. With no client, the send only logs and the
        // server still closes.
        SendMessageToClient("Parar");
        CloseServer();
    }
}
