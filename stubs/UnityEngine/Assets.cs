// Stand-in for the Unity engine: Sprite, Texture2D and AudioClip as blank placeholders known by name.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect textureRect { get; private set; }
        public static Sprite Placeholder(string name) => new Sprite { name = name, textureRect = new Rect(0, 0, 100, 100) };
    }

    public sealed class Texture2D : Object
    {
        public static Texture2D Placeholder(string name) => new Texture2D { name = name };
    }

    public sealed class AudioClip : Object
    {
        public static AudioClip Placeholder(string name) => new AudioClip { name = name };
    }
}
