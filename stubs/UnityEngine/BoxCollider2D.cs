// Stand-in for UnityEngine.BoxCollider2D (Unity engine): a box collider of the given size (default 1x1).
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 LocalSize { get { return size; } }
    }
}
