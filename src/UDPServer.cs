using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.Text;
using System.Linq;

/// <summary>
/// Listens for datagrams on a background thread and sends queued replies back to the endpoint that
/// sent the most recent datagram.
/// </summary>
public class UDPServer : MonoBehaviour
{
    public int port = 8051;  // define > init

    public delegate byte[] ProcessMessage(byte[] data);

    public bool logging = true;

    // udpserver
    UdpClient newsock;
    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);

    Thread receiveThread;

    /// <summary>
    /// Each chunk from SegmentData is at most this size: a 10-byte header plus up to 59990 data
    /// bytes.
    /// </summary>
    public const int MAXMESSAGESIZE = 60000;

    public const int HEADERMESSAGESIZE = 10;

    public const int MAXMESSAGEDATASIZE = MAXMESSAGESIZE - HEADERMESSAGESIZE;

    public ProcessMessage processMessage;

    public List<byte[]> repplyBuffer = new List<byte[]>();

    // Use this for initialization
    public void Start()
    {
        init();
    }

    // init
    private void init()
    {
        if (logging)
        {
            Debug.Log("UDPSend.init()");
        }

        receiveThread = new Thread(
            new ThreadStart(ReceiveData));
        // A background thread does not keep the process alive when the app exits.
        receiveThread.IsBackground = true;
        receiveThread.Start();
    }

    // receive thread
    private void ReceiveData()
    {
        byte[] data = new byte[MAXMESSAGESIZE];
        IPEndPoint ip = new IPEndPoint(IPAddress.Any, port);

        newsock = new UdpClient(ip);
        if (logging)
        {
            Debug.Log("Waiting for a client...");
        }

        sender = new IPEndPoint(IPAddress.Any, 0);

        while (true)
        {
            try
            {
                // Receive overwrites sender, so replies always go to whoever sent last.
                data = newsock.Receive(ref sender);
            }
            catch (SocketException)
            {
                // A socket error, such as a reset after replying to a closed client, skips the
                // datagram; once the socket is closed, Receive throws another exception, which ends
                // this loop.
                continue;
            }
            catch
            {
                break;
            }

            if (logging)
            {
                Debug.Log(Encoding.UTF8.GetString(data, 0, data.Length));
            }

            // Runs on the receive thread, not Unity's main thread; the returned bytes are
            // discarded here.
            processMessage.Invoke(data);
        }
    }

    public void SendAllRepplies()
    {
        for (int i = 0; i < repplyBuffer.Count; i++)
        {
            newsock.Send(repplyBuffer[i], repplyBuffer[i].Length, sender);
            if (i < repplyBuffer.Count-1)
            {
                // Paces chunks 5 ms apart; no pause after the last one.
                Thread.Sleep(5);
            }
        }
        repplyBuffer.Clear();
    }

    private void OnDestroy()
    {
        newsock.Close();
    }

    public static List<byte[]> SegmentData(byte[] data)
    {
        List<byte[]> result = new List<byte[]>();
        // Rounded up, so 120000 bytes gives 3.
        int countMessages = Mathf.CeilToInt((float)data.Length/ UDPServer.MAXMESSAGEDATASIZE);
        // Count is split base 255, not 256: 300 gives {1, 45}.
        byte[] countBytes = new byte[2] {(byte)(countMessages / 255), (byte)(countMessages - (countMessages / 255) * 255) };
        byte[] packetId = new byte[6] { (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256) };
        int counter = 0;
        for (int i = 0;i < data.Length; i+= UDPServer.MAXMESSAGEDATASIZE)
        {
            byte hightcounter = (byte)(counter / 255);
            byte lowcounter = (byte)(counter - (counter / 255) * 255);
            // Header is 6 random id bytes, 2 count bytes, 2 index bytes, then the data slice.
            result.Add(packetId.Concat(countBytes).Concat(new byte[2] { hightcounter, lowcounter })
                .Concat(data.Skip(i).Take(UDPServer.MAXMESSAGEDATASIZE)).ToArray());
            counter++;
        }
        return result;
    }

    // toggle the active state of this object
    public void ToggleRun()
    {
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }
}
