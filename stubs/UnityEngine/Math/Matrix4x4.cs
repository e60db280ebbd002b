// Stand-in for Unity's UnityEngine.Matrix4x4, written for this game; not Unity's code.
using System.Globalization;

namespace UnityEngine
{
    // mRC is row R, column C; column vectors (M * v), as in Unity.
    public struct Matrix4x4 : System.IEquatable<Matrix4x4>
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            m00 = column0.x; m10 = column0.y; m20 = column0.z; m30 = column0.w;
            m01 = column1.x; m11 = column1.y; m21 = column1.z; m31 = column1.w;
            m02 = column2.x; m12 = column2.y; m22 = column2.z; m32 = column2.w;
            m03 = column3.x; m13 = column3.y; m23 = column3.z; m33 = column3.w;
        }

        public static Matrix4x4 zero => new Matrix4x4();

        public float this[int row, int column]
        {
            get => this[row + column * 4];
            set => this[row + column * 4] = value;
        }

        // Column-major index, as in Unity.
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00;
                    case 1: return m10;
                    case 2: return m20;
                    case 3: return m30;
                    case 4: return m01;
                    case 5: return m11;
                    case 6: return m21;
                    case 7: return m31;
                    case 8: return m02;
                    case 9: return m12;
                    case 10: return m22;
                    case 11: return m32;
                    case 12: return m03;
                    case 13: return m13;
                    case 14: return m23;
                    case 15: return m33;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break;
                    case 1: m10 = value; break;
                    case 2: m20 = value; break;
                    case 3: m30 = value; break;
                    case 4: m01 = value; break;
                    case 5: m11 = value; break;
                    case 6: m21 = value; break;
                    case 7: m31 = value; break;
                    case 8: m02 = value; break;
                    case 9: m12 = value; break;
                    case 10: m22 = value; break;
                    case 11: m32 = value; break;
                    case 12: m03 = value; break;
                    case 13: m13 = value; break;
                    case 14: m23 = value; break;
                    case 15: m33 = value; break;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        public Vector4 GetColumn(int index)
        {
            return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
        }

        // Translation * rotation * scale.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            var right = q * new Vector3(s.x, 0f, 0f);
            var up = q * new Vector3(0f, s.y, 0f);
            var forward = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4(
                new Vector4(right.x, right.y, right.z, 0f),
                new Vector4(up.x, up.y, up.z, 0f),
                new Vector4(forward.x, forward.y, forward.z, 0f),
                new Vector4(pos.x, pos.y, pos.z, 1f));
        }

        public float determinant
        {
            get
            {
                Cofactors(out var c00, out var c01, out var c02, out var c03);
                return m00 * c00 + m01 * c01 + m02 * c02 + m03 * c03;
            }
        }

        // The zero matrix when singular, as in Unity.
        public Matrix4x4 inverse
        {
            get
            {
                var result = new Matrix4x4();
                var det = determinant;
                if (det == 0f || float.IsNaN(det))
                {
                    return zero;
                }
                for (var row = 0; row < 4; row++)
                {
                    for (var column = 0; column < 4; column++)
                    {
                        // inverse[row, column] = cofactor(column, row) / det
                        var sign = ((row + column) & 1) == 0 ? 1f : -1f;
                        result[row, column] = sign * Minor(column, row) / det;
                    }
                }
                return result;
            }
        }

        public Vector3 MultiplyPoint(Vector3 point)
        {
            var x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
            var y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
            var z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
            var w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
            w = 1f / w;
            return new Vector3(x * w, y * w, z * w);
        }

        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            return new Vector3(
                m00 * point.x + m01 * point.y + m02 * point.z + m03,
                m10 * point.x + m11 * point.y + m12 * point.z + m13,
                m20 * point.x + m21 * point.y + m22 * point.z + m23);
        }

        public Vector3 MultiplyVector(Vector3 vector)
        {
            return new Vector3(
                m00 * vector.x + m01 * vector.y + m02 * vector.z,
                m10 * vector.x + m11 * vector.y + m12 * vector.z,
                m20 * vector.x + m21 * vector.y + m22 * vector.z);
        }

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            var result = new Matrix4x4();
            for (var row = 0; row < 4; row++)
            {
                for (var column = 0; column < 4; column++)
                {
                    result[row, column] =
                        lhs[row, 0] * rhs[0, column] +
                        lhs[row, 1] * rhs[1, column] +
                        lhs[row, 2] * rhs[2, column] +
                        lhs[row, 3] * rhs[3, column];
                }
            }
            return result;
        }

        // Determinant of the 3x3 matrix left after removing one row and one column.
        private float Minor(int skipRow, int skipColumn)
        {
            var m = new float[9];
            var i = 0;
            for (var row = 0; row < 4; row++)
            {
                if (row == skipRow)
                {
                    continue;
                }
                for (var column = 0; column < 4; column++)
                {
                    if (column != skipColumn)
                    {
                        m[i++] = this[row, column];
                    }
                }
            }
            return m[0] * (m[4] * m[8] - m[5] * m[7])
                 - m[1] * (m[3] * m[8] - m[5] * m[6])
                 + m[2] * (m[3] * m[7] - m[4] * m[6]);
        }

        private void Cofactors(out float c00, out float c01, out float c02, out float c03)
        {
            c00 = Minor(0, 0);
            c01 = -Minor(0, 1);
            c02 = Minor(0, 2);
            c03 = -Minor(0, 3);
        }

        public bool Equals(Matrix4x4 other)
        {
            for (var i = 0; i < 16; i++)
            {
                if (!this[i].Equals(other[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object other) => other is Matrix4x4 m && Equals(m);

        public override int GetHashCode()
        {
            return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2)
                ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
        }

        public override string ToString()
        {
            var c = CultureInfo.InvariantCulture;
            var text = new System.Text.StringBuilder();
            for (var row = 0; row < 4; row++)
            {
                for (var column = 0; column < 4; column++)
                {
                    text.Append(this[row, column].ToString("F5", c));
                    text.Append(column < 3 ? "\t" : "\n");
                }
            }
            return text.ToString();
        }
    }
}
