// Stand-in for Unity's UnityEngine.RenderTexture, written for this game; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A render target that keeps its own pixels (row 0 at the bottom); nothing renders into it,
    /// but GL.Clear fills the active one and Texture2D.ReadPixels reads it.
    /// </summary>
    public class RenderTexture : Texture
    {
        private readonly Color[] _pixels;

        public RenderTexture(int width, int height, int depth)
            : base(width, height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("RenderTexture needs a positive width and height, not " + width + "x" + height);
            }
            this.depth = depth;
            _pixels = new Color[width * height];
        }

        /// <summary>The target GL.Clear and ReadPixels use; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        public int depth { get; private set; }

        internal Color GetPixel(int x, int y)
        {
            return _pixels[y * width + x];
        }

        internal void Fill(Color color)
        {
            Array.Fill(_pixels, color);
        }
    }
}
