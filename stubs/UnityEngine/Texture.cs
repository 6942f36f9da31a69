// Stand-ins for UnityEngine.Texture, Texture2D, RenderTexture and Cubemap: image assets with their
// size held as state (no pixels are kept; nothing is rendered).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture() { }

        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public class Cubemap : Texture
    {
        internal Cubemap() { }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public bool isPowerOfTwo { get; set; }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }
}
