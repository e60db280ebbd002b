// Stand-in for Unity's UnityEngine.Color, written for this game; not Unity's code.
using System.Globalization;

namespace UnityEngine
{
    public struct Color : System.IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }

        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);

        public static Color HSVToRGB(float H, float S, float V)
        {
            return HSVToRGB(H, S, V, true);
        }

        // H, S, V in [0, 1]; alpha is 1. Without hdr the channels are clamped to [0, 1].
        public static Color HSVToRGB(float H, float S, float V, bool hdr)
        {
            if (S == 0f)
            {
                return new Color(V, V, V, 1f);
            }
            if (V == 0f)
            {
                return new Color(0f, 0f, 0f, 1f);
            }
            var scaled = H * 6f;
            var sector = (int)System.Math.Floor(scaled);
            var f = scaled - sector;
            var p = V * (1f - S);
            var q = V * (1f - S * f);
            var t = V * (1f - S * (1f - f));
            Color result;
            switch (sector)
            {
                case 0: result = new Color(V, t, p, 1f); break;
                case 1: result = new Color(q, V, p, 1f); break;
                case 2: result = new Color(p, V, t, 1f); break;
                case 3: result = new Color(p, q, V, 1f); break;
                case 4: result = new Color(t, p, V, 1f); break;
                case 5: result = new Color(V, p, q, 1f); break;
                case 6: result = new Color(V, t, p, 1f); break;    // H == 1 wraps to red
                case -1: result = new Color(V, p, q, 1f); break;   // H just below 0 wraps to magenta-red
                default: result = new Color(0f, 0f, 0f, 1f); break;
            }
            if (!hdr)
            {
                result.r = Mathf.Clamp01(result.r);
                result.g = Mathf.Clamp01(result.g);
                result.b = Mathf.Clamp01(result.b);
            }
            return result;
        }

        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);

        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);

        public override bool Equals(object other) => other is Color c && Equals(c);

        public override int GetHashCode() => ((Vector4)this).GetHashCode();

        public override string ToString() => ToString("F3");

        public string ToString(string format)
        {
            var c = CultureInfo.InvariantCulture;
            return "RGBA(" + r.ToString(format, c) + ", " + g.ToString(format, c) + ", " + b.ToString(format, c) + ", " + a.ToString(format, c) + ")";
        }
    }
}
