// Stand-in for UnityEngine.YieldInstruction (Unity engine): base of the values a coroutine yields to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
