using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Queues UDP messages from the network callback and runs them on the main thread in Update, since
/// Unity objects may only be touched there.
/// </summary>
public class ExempleServerProcessor : MonoBehaviour
{
    public UDPServer uDPServer;
    public EngineController engineController;
    public CameraController cameraController;
    public List<byte[]> commandBuffer = new List<byte[]>();

    int A, B;

    void Start()
    {
        uDPServer.processMessage = new UDPServer.ProcessMessage(QueueMessage);
    }

    byte[] QueueMessage(byte[] data)
    {
        lock (commandBuffer)
        {
            commandBuffer.Add(data);
        }
        // The value returned here is not the reply; replies are queued in Update and sent by
        // SendAllRepplies.
        return data;
    }

    public void Update()
    {
        //String of time get, time format, append to consoleText
        string timeString = (DateTime.Now.ToString("HH:mm:ss"));
        // The receive thread adds under the same lock, so no message is added while the buffer is
        // read or lost by the Clear after the loop.
        lock (commandBuffer)
        {
            for (int i = 0; i < commandBuffer.Count; i++)
            {
                byte[] reply = null;
                //Convert Bytes to String + ToLower
                string command = Encoding.UTF8.GetString(commandBuffer[i]).ToLower();
                //splitting text based on whitespaces
                string[] programLinesData = command.Split(' ');

                //If message was received
                if (programLinesData.Length >= 1)
                {
                    if (programLinesData[0] == "getpicture")
                    {
                        // A picture request goes straight to the camera, and its reply bytes are the
                        // image data rather than text.
                        reply = cameraController.ProcessCommand(commandBuffer[i]);

                        //EngineController - Console Append String with regards of replyCommand
                        if (EngineController.instance != null)
                        {
                            TMP_Text consoleText = EngineController.instance.consoleText;
                            // For a picture, the command itself is logged, since the reply is binary.
                            consoleText.text += timeString + " " + "[UDP] " + EngineController.DecorateText(command) + "\n";
                        }
                    }
                    else
                    {
                        reply = System.Text.Encoding.UTF8.GetBytes(engineController.ProcessCommand(Encoding.UTF8.GetString(commandBuffer[i])));

                        //EngineController - Console Append String with regards of replyCommand
                        if (EngineController.instance != null)
                        {
                            TMP_Text consoleText = EngineController.instance.consoleText;
                            consoleText.text += timeString + " " + "[UDP] " + EngineController.DecorateText(Encoding.UTF8.GetString(reply)) + "\n";
                        }
                    }

                    // Auto scroll to bottom
                    ScrollRect scrollRect = engineController.scrollView.GetComponent<ScrollRect>();
                    if (scrollRect.normalizedPosition.y <= 0.001f || scrollRect.verticalNormalizedPosition == 1)
                    {
                        StartCoroutine(engineController.ScrollToBottomCoroutine());
                    }

                    //If response out of segmentation  bounds
                    if (reply.Length > UDPServer.MAXMESSAGEDATASIZE)
                    {
                        foreach (byte[] segment in UDPServer.SegmentData(reply))
                        {
                            uDPServer.repplyBuffer.Add(segment);
                        }
                    }
                    else if (programLinesData[0] == "getpicture")
                    {
                        foreach (byte[] segment in UDPServer.SegmentData(reply))
                        {
                            uDPServer.repplyBuffer.Add(segment);
                        }
                    }
                    else
                    {
                        uDPServer.repplyBuffer.Add(reply);
                    }
                }
            }
            commandBuffer.Clear();
        }
        uDPServer.SendAllRepplies();
    }

    private byte[] ConvertToLower(byte[] data)
    {
        // Iterate through the byte array
        for (int i = 0; i < data.Length; i++)
        {
            // Check if the byte corresponds to an uppercase letter in ASCII
            if (data[i] >= 65 && data[i] <= 90)
            {
                // Convert uppercase letter to lowercase by adding 32 to its ASCII value
                data[i] += 32;
            }
        }
        return data;
    }


    private string MyProccesMessage(string data)
    {
        string[] commands = data.Split(' ');
        if (commands.Length > 0)
        {
            if (commands[0] == "GetA")
                return "A is " + A;
            if (commands[0] == "GetB")
                return "B is " + B;
        }
        if (commands.Length > 1)
        {
            if (commands[0] == "SetA")
            {
                A = int.Parse(commands[1]);
                return "SetA OK";
            }
            if (commands[0] == "SetB")
            {
                B = int.Parse(commands[1]);
                return "SetB OK";
            }
        }
        return "I dont understand!";
    }
}
