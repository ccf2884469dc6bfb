// Stand-in for UnityEngine.SpriteRenderer (Unity engine): the sprite, tint and flips of a 2D object (nothing is drawn).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
}
