// Stand-in for Unity's UnityEngine.Mesh, written for this game; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Vertices, uvs and triangle indices. As in Unity, the arrays are copied in and out, so a
    /// change to a read array shows only once it is assigned back.
    /// </summary>
    public class Mesh : Object
    {
        private Vector3[] _vertices = Array.Empty<Vector3>();
        private Vector2[] _uv = Array.Empty<Vector2>();
        private int[] _triangles = Array.Empty<int>();

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value == null ? Array.Empty<Vector3>() : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = value == null ? Array.Empty<Vector2>() : (Vector2[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set { _triangles = value == null ? Array.Empty<int>() : (int[])value.Clone(); }
        }
    }
}
