// Stand-in for Unity's UnityEngine.MeshRenderer, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>Renders the MeshFilter's mesh in Unity; here it only holds the Renderer values.</summary>
    public class MeshRenderer : Renderer
    {
    }
}
