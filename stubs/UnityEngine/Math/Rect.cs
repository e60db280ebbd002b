// Stand-in for Unity's UnityEngine.Rect, written for this game; not Unity's code.
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : System.IEquatable<Rect>
    {
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        public Rect(float x, float y, float width, float height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public float x { get => _x; set => _x = value; }
        public float y { get => _y; set => _y = value; }
        public float width { get => _width; set => _width = value; }
        public float height { get => _height; set => _height = value; }

        /// <summary>
        /// Compares each field exactly, but this stub defines no == or != operator, which Unity's
        /// Rect provides with the same exact comparison.
        /// </summary>
        public bool Equals(Rect other)
        {
            return _x.Equals(other._x) && _y.Equals(other._y) && _width.Equals(other._width) && _height.Equals(other._height);
        }

        public override bool Equals(object other) => other is Rect r && Equals(r);

        public override int GetHashCode() => _x.GetHashCode() ^ (_width.GetHashCode() << 2) ^ (_y.GetHashCode() >> 2) ^ (_height.GetHashCode() >> 1);

        public override string ToString()
        {
            var c = CultureInfo.InvariantCulture;
            return "(x:" + _x.ToString("F2", c) + ", y:" + _y.ToString("F2", c)
                + ", width:" + _width.ToString("F2", c) + ", height:" + _height.ToString("F2", c) + ")";
        }
    }
}
