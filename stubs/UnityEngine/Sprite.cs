// Stand-in for UnityEngine.Sprite (Unity engine): a named placeholder image (no pixels).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        // Stub-own: a blank placeholder sprite.
        public static Sprite Create(string name) { return new Sprite { mName = name }; }
    }
}
