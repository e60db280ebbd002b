// Stand-in for Unity's UnityEngine.TextAsset, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>A text file's contents; name is the file name without its extension.</summary>
    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset()
            : this("")
        {
        }

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }
}
