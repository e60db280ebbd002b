// Stand-in for Unity's UnityEngine.Renderer, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Holds what a renderer is set to and draws nothing.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private string _sortingLayerName = "Default";
        [SerializeField] private int _sortingOrder;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public string sortingLayerName
        {
            get { return _sortingLayerName; }
            set { _sortingLayerName = value; }
        }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set { _sortingOrder = value; }
        }
    }
}
