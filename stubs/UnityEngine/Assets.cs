// Stand-in of the Unity engine: assets. Art and sound are blank; these keep only what the code reads.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
        public override string ToString() => content;
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>
        /// Values are only stored here and nothing is drawn with them, unlike Unity, where they set
        /// the shader's properties.
        /// </summary>
        public void SetFloat(string name, float value) { floats[name] = value; }
    }
}
