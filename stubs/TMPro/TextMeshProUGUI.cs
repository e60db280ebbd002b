// Stand-in for TextMeshPro's TMPro.TextMeshProUGUI, written for this game; not TextMeshPro's code.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// A UI text; it keeps its string, rich-text tags included, and draws nothing.
    /// </summary>
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] private string _text = "";

        public string text
        {
            get => _text;
            set => _text = value;
        }
    }
}
