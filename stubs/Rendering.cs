// Stand-in for the Unity engine's rendering, kept plain: nothing draws the scene, so a render texture
// holds blank pixels; Texture2D reads them back and encodes a real PNG through StbImageWriteSharp.
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public enum TextureFormat { RGBA32 = 4 }

    public static class GL
    {
        public static bool sRGBWrite = true;
    }

    public class Texture : Object
    {
        public int width, height;
        internal Color[] pixels;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Copies a block of the active render texture to (destX, destY) of this texture.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    pixels[(destY + y) * width + destX + x] = RenderTexture.active.pixels[((int)source.y + y) * RenderTexture.active.width + (int)source.x + x];
        }

        public void Apply() { }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

        // Rows are stored bottom-up, as in the engine, and written top-down.
        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    data[i] = (byte)(Mathf.Clamp01(c.r) * 255);
                    data[i + 1] = (byte)(Mathf.Clamp01(c.g) * 255);
                    data[i + 2] = (byte)(Mathf.Clamp01(c.b) * 255);
                    data[i + 3] = (byte)(Mathf.Clamp01(c.a) * 255);
                }
            using MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }
}
