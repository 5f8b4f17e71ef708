/*
 * Switches which camera feeds the RawImage on this object and which main camera is active, and
 * captures PNG screenshots. cameras and textures are parallel arrays indexed by the value of
 * dropdown, and mainCams is indexed by mainDropdown. Each switch deactivates every camera in its
 * set and activates the chosen one. ProcessCommand returns a PNG of the render texture belonging
 * to the first active camera and also writes it to file.png.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.IO;
using System.Text;

public class CameraController : MonoBehaviour
{
    public RenderTexture[] textures;
    public Camera[] cameras;
    public Camera[] mainCams;
    
    public TMP_Dropdown CamDropdown;
    public TMP_Dropdown dropdown;
    public TMP_Dropdown mainDropdown;

    void Start()
    {
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].gameObject.SetActive(false);
        }

        if (cameras.Length != 0)
        {
            // A non-empty camera list starts on index 1, so it needs at least two cameras and two
            // textures.
            cameras[1].gameObject.SetActive(true);
            
            var image = GetComponent<RawImage>();
            dropdown.value = 1;
            image.texture = textures[1];
        }

    }

    void Update()
    {
    }

    // funkcie
    public void ChangeTexture()
    {
        var image = GetComponent<RawImage>();

        foreach (Camera cam in cameras)
        {
            cam.gameObject.SetActive(false);
        }

        cameras[dropdown.value].gameObject.SetActive(true);

        image.texture = textures[dropdown.value];
    }

    public void ChangeMainCamera()
    {

        foreach (Camera cam in mainCams)
        {
            cam.gameObject.SetActive(false);
        }
        mainCams[mainDropdown.value].gameObject.SetActive(true);
    }

    public byte[] ProcessCommand(byte[] command)
    {
        var response = new byte[0];

        string datastring = Encoding.UTF8.GetString(command).ToLower();
        string[] parts = datastring.Split(' ');

        if (parts.Length < 1)
        {
            return response;
        }

        int index = -1;

        for (int i = 0; i < cameras.Length; i++)
        {
            if (cameras[i].gameObject.activeSelf)
            {
                index = i;
                break;
            }
        }

        // screenshot
        Texture2D picture = toTexture2D(textures[index]);
        byte[] screenshot = picture.EncodeToPNG();
        // The Texture2D is destroyed once encoded, since Unity objects are not freed by garbage
        // collection.
        Destroy(picture);
        // Relative path, resolved against the process's working directory.
        File.WriteAllBytes("file.png", screenshot);

        return screenshot;
    }

    Texture2D toTexture2D(RenderTexture rTex)
    {
        // Linear texture; ReadPixels copies from RenderTexture.active with sRGB writes off, then
        // every pixel is converted to gamma space and sRGBWrite is switched back on.
        Texture2D tex = new Texture2D(rTex.width, rTex.height, TextureFormat.RGBA32, false, true);

        RenderTexture.active = rTex;
        GL.sRGBWrite = false;
        tex.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);

        tex.Apply();

        var p = tex.GetPixels();
        for (var i = 0; i < p.Length; i++ )
        {
            p[i] = p[i].gamma;
        }
        tex.SetPixels(p);
        tex.Apply();

        GL.sRGBWrite = true;

        return tex;
    }

    int GetCamIndex(string name)
    {
        switch (name)
        {
            case "navcams":
                return 0;
            case "frontright":
                return 1;
            case "frontleft":
                return 2;
            case "rearright":
                return 3;
            case "rearleft":
                return 4;
            case "watson":
                return 5;
        }

        // Any other name gives -1.
        return -1;
    }
}
