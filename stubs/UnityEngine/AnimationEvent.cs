// Stand-in for UnityEngine.AnimationEvent (Unity engine): a function called by name when a clip reaches its time.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
    }
}
