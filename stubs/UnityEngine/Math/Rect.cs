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

        public Rect(Vector2 position, Vector2 size)
        {
            _x = position.x;
            _y = position.y;
            _width = size.x;
            _height = size.y;
        }

        public static Rect zero => new Rect(0f, 0f, 0f, 0f);

        public float x { get => _x; set => _x = value; }
        public float y { get => _y; set => _y = value; }
        public float width { get => _width; set => _width = value; }
        public float height { get => _height; set => _height = value; }

        public Vector2 position
        {
            get => new Vector2(_x, _y);
            set
            {
                _x = value.x;
                _y = value.y;
            }
        }

        public Vector2 size
        {
            get => new Vector2(_width, _height);
            set
            {
                _width = value.x;
                _height = value.y;
            }
        }

        public Vector2 center => new Vector2(_x + _width / 2f, _y + _height / 2f);

        public float xMin => System.Math.Min(_x, _x + _width);
        public float xMax => System.Math.Max(_x, _x + _width);
        public float yMin => System.Math.Min(_y, _y + _height);
        public float yMax => System.Math.Max(_y, _y + _height);

        // Min edges inside, max edges outside, as in Unity.
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point) => Contains(new Vector2(point.x, point.y));

        public static bool operator ==(Rect lhs, Rect rhs) => lhs.Equals(rhs);
        public static bool operator !=(Rect lhs, Rect rhs) => !lhs.Equals(rhs);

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
