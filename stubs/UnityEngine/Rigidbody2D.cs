// Stand-in for UnityEngine.Rigidbody2D (Unity engine): an empty component (src only declares a field of this type).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
    }
}
