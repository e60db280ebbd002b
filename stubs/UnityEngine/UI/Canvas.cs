// Stand-in for Unity's UnityEngine.Canvas, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// The root of a UI; it holds its sorting order and draws nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private int _sortingOrder;

        public int sortingOrder
        {
            get => _sortingOrder;
            set => _sortingOrder = value;
        }
    }
}
