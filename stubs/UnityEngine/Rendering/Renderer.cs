// Stand-in for Unity's UnityEngine.Renderer, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Holds what a renderer is set to and draws nothing. As in Unity, reading material gives
    /// this renderer its own copy of the shared material the first time.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private Material _sharedMaterial;
        [SerializeField] private string _sortingLayerName = "Default";
        [SerializeField] private int _sortingOrder;
        [System.NonSerialized] private bool _ownsMaterial;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                _ownsMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!_ownsMaterial && _sharedMaterial != null)
                {
                    _sharedMaterial = new Material(_sharedMaterial) { name = _sharedMaterial.name + " (Instance)" };
                    _ownsMaterial = true;
                }
                return _sharedMaterial;
            }
            set
            {
                _sharedMaterial = value;
                _ownsMaterial = true;
            }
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
