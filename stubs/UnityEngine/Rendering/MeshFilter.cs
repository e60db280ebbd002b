// Stand-in for Unity's UnityEngine.MeshFilter, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>Holds the mesh its MeshRenderer shows.</summary>
    public class MeshFilter : Component
    {
        [SerializeField] private Mesh _mesh;

        public Mesh mesh
        {
            get { return _mesh; }
            set { _mesh = value; }
        }
    }
}
