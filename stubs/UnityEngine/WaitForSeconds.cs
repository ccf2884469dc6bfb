// Stand-in for UnityEngine.WaitForSeconds (Unity engine): a coroutine yields it to wait the given scaled seconds.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }
}
