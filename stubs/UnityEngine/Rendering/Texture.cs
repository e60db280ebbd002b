// Stand-in for Unity's UnityEngine.Texture, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>The size every texture has.</summary>
    public class Texture : Object
    {
        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }
}
