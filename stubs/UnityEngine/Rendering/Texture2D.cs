// Stand-in for Unity's UnityEngine.Texture2D, written for this game; not Unity's code.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// A texture that keeps its pixels, row 0 at the bottom as in Unity. Coordinates outside the
    /// texture wrap around (Unity's default Repeat wrap mode). A new texture is transparent black.
    /// </summary>
    public class Texture2D : Texture
    {
        private readonly Color[] _pixels;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
            : base(width, height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture2D needs a positive width and height, not " + width + "x" + height);
            }
            format = textureFormat;
            _pixels = new Color[width * height];
        }

        public TextureFormat format { get; private set; }

        public void SetPixel(int x, int y, Color color)
        {
            _pixels[Index(x, y)] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return _pixels[Index(x, y)];
        }

        /// <summary>Unity uploads the pixels to the GPU here; there is no GPU, so nothing is left to do.</summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Copies the source rectangle of RenderTexture.active (or of the screen, which nothing
        /// draws to, so it is black) to this texture at (destX, destY); parts outside either are skipped.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            int fromWidth = from != null ? from.width : Screen.width;
            int fromHeight = from != null ? from.height : Screen.height;
            int x0 = (int)source.x, y0 = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = x0 + i, sy = y0 + j, dx = destX + i, dy = destY + j;
                    if (sx < 0 || sy < 0 || sx >= fromWidth || sy >= fromHeight
                        || dx < 0 || dy < 0 || dx >= width || dy >= height)
                    {
                        continue;
                    }
                    _pixels[dy * width + dx] = from != null ? from.GetPixel(sx, sy) : Color.black;
                }
            }
        }

        /// <summary>A PNG of the pixels as 8-bit RGBA; the PNG's first row is the texture's top row.</summary>
        public byte[] EncodeToPNG()
        {
            var bytes = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                int row = height - 1 - y;
                for (int x = 0; x < width; x++)
                {
                    var color = _pixels[y * width + x];
                    int at = (row * width + x) * 4;
                    bytes[at] = ToByte(color.r);
                    bytes[at + 1] = ToByte(color.g);
                    bytes[at + 2] = ToByte(color.b);
                    bytes[at + 3] = ToByte(color.a);
                }
            }
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(bytes, width, height, ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        private int Index(int x, int y)
        {
            int wrappedX = ((x % width) + width) % width;
            int wrappedY = ((y % height) + height) % height;
            return wrappedY * width + wrappedX;
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }
}
