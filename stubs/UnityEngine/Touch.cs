// Stand-in for UnityEngine.Touch (Unity engine): a touch on the screen (its position).
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
